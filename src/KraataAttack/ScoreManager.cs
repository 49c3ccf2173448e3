/*
 * Keeps the running score and lives, and a top-ten high-score table stored as XML in
 * highscore.score. The table is created only by the first read of HighScore, so that getter must
 * run before AddHighScore, GetHiScoreTable or ScoreRanks. AddHighScore re-sorts the table, keeps
 * ten entries and rewrites the whole file.
 */
using KraataAttack;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace KraataAttack {
    public static class ScoreManager {
        private const int ONE_UP = 2000;

        private static int last1up;

        public static int Score { get { return _score; } set { _score = value; } }
        private static int _score = 0; 
        public static int Lives { get; set; }

        public static void AddScore(int score) {
            // boosts every 1/5th of the difficulty
            int boost = MathHelper.Clamp(DifficultyManager.Difficulty / 5, 1, 3);
            Score += (score * boost); 
        }

        private static IList<NameScorePair> hiscoreTable;
        private static int? _highScore;

        public static int HighScore {
            get {
                // opens file to get high score from table
                if (_highScore == null) {
                    // When no file exists, OpenOrCreate leaves a new empty one. Deserializing that
                    // fails, and the catch then gives an empty table and a high score of 0.
                    FileStream stream = File.Open("highscore.score", FileMode.OpenOrCreate);
                    try {
                        XmlSerializer serializer = new XmlSerializer(typeof(NameScorePair[]));
                        hiscoreTable = new List<NameScorePair>();

                        XmlReaderSettings settings = new XmlReaderSettings();
                        // DTD processing is refused and no resolver is set, so the reader fetches
                        // no external entities.
                        settings.ProhibitDtd = true;
                        settings.XmlResolver = null;

                        foreach (NameScorePair pair in serializer.Deserialize(XmlReader.Create(stream, settings)) as NameScorePair[]) {
                            hiscoreTable.Add(pair);
                        }

                        // store high score only
                        _highScore = hiscoreTable.First().Score;
                    } catch (Exception) {
                        hiscoreTable = new List<NameScorePair>();
                        _highScore = 0;
                    }

                    stream.Close();
                }
                return _highScore ?? 0;
            }
        }

        public static void AddHighScore(string name, int score) {
            hiscoreTable.Add(new NameScorePair(name, score));
            hiscoreTable = hiscoreTable.OrderByDescending(k => k.Score).Take(10).ToList();

            FileStream stream = File.Create("highscore.score");
            XmlSerializer serializer = new XmlSerializer(typeof(NameScorePair[]));
            serializer.Serialize(stream, hiscoreTable.ToArray());

            _highScore = hiscoreTable.First().Score;

            stream.Close();
        }

        public static IEnumerable<NameScorePair> GetHiScoreTable() {
            return hiscoreTable;
        }

        public static bool ScoreRanks(int score) {
            if (hiscoreTable.Count >= 10) {
                // With a full table, a score must beat the lowest entry, and ties do not rank.
                // With fewer than ten entries, any score ranks.
                return score > hiscoreTable.Min(s => s.Score);
            }
            return true;
        }
    }
}
