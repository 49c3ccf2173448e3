/*
 * Holds one high-score entry, a name and its score, in the form XmlSerializer writes to and reads
 * from the score file.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace KraataAttack {
    [Serializable]
	public class NameScorePair {
		public NameScorePair() : this("", 0) { }
		public NameScorePair(string name, int score) {
			Name = name;
			Score = score;
		}

		public string Name { get; set; }
		public int Score { get; set; }
	}
}
