namespace KraataAttack {
    /// <summary>
    /// Counts seconds while started; complete once the current time reaches Time.
    /// </summary>
    public class Timer {
        public float Time { get; set; }
        public float CurrentTime { get; set; }
        public bool Started { get; set; }

        /// <summary>
        /// Setting it to 0 finishes the timer.
        /// </summary>
        public float TimeRemaining {
            get { return Time - CurrentTime; }
            set { CurrentTime = Time - value; }
        }

        public bool IsComplete {
            get { return Started && CurrentTime >= Time; }
        }

        public Timer() : this(0f) { }
        public Timer(float time) {
            Time = time;
            Started = true;
        }

        public void Update(float timeElapsed) {
            if (Started) {
                CurrentTime += timeElapsed;
            }
        }

        public void Reset() {
            CurrentTime = 0f;
        }

        /// <summary>
        /// True for the first half of each period.
        /// </summary>
        public static bool Blink(float time, float period) {
            return time % period < period / 2f;
        }

        /// <summary>
        /// The frame number, one step each period, wrapping after frames steps.
        /// </summary>
        public static int Blink(float time, float period, int frames) {
            return (int)(time / period) % frames;
        }
    }
}
