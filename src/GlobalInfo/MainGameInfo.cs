/*
 * Static state that lasts across scene loads, shared by GameManager, the vehicles and other
 * scripts through the pause, result, timer and bullet fields.
 */
using UnityEngine;

namespace GlobalInfo{
    public static class MainGameInfo{
        public static bool soundFlag = true;
        public static bool enemyReachedTarget;
        public static bool pauseFlag = false;
        public static float scr_horSpeed = 0;
        public static float scr_verSpeed = 0;
        public static float health = 100f;
        public static float gameTime = 0;
        public static int killedNumber;
        /// <summary>
        /// Zero-based mission index; GameManager advances it on clear, so level N is index N-1.
        /// </summary>
        public static int currentMission;
        public static int currentBulletCount = 0;
        public static int maxLevelIndex;
        public static bool levelCompleteFlag = false;
        public static bool levelFailFlag = false;
        public static bool musicFlag;
        public static bool isFired;
        public static bool leadboltFlag = false;
		public static bool firstTimeLoading = true;
    }
}
