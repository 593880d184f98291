/*
 * Counts spins and, every spinAmount spins, picks an ad source by weight. The thresholds and
 * weights are read from PlayerPrefs once, when the class is first used.
 */
using System.Linq;
using System.IO;
using System;
using UnityEngine;
 public class SpinCounter
    {
        private static int spinNumber;
        private static readonly int spinAmount = PlayerPrefs.GetInt(Player.AD_EVERY_SPIN, 20);
        private static readonly int otherFreq = PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_OTHER, 100);
        private static readonly int applovFreq = PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_APPLOV, 0);
        private static readonly int admobFreq = PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_ADMOB, 0);

        public static void AddSpin()
        {
            // With the default of 20, the 20th call resets the count and shows something. The draw
            // x falls in [0, total). For weights applov 20, admob 30 and other 50: x < 20 picks
            // AppLovin, 20 to 49 picks Google, and 50 to 99 picks the other source. The defaults
            // 100/0/0 always give type 0, as does a total of 0.
            if (++spinNumber >= spinAmount)
            {
                spinNumber = 0;
                System.Random r = new System.Random();
                int x = r.Next(0, otherFreq + applovFreq + admobFreq);
                int type = 0;
                if (x < applovFreq)
                    type = 1;
                else if (x < applovFreq + admobFreq)
                    type = 2;

                switch (type)
                {
                    // Type 0 shows the promo window when promo files exist and falls back to an
                    // AppLovin interstitial otherwise.
                    case 0:
                        if (CheckPromo())
                        {
                            WindowManager.show_window(EGameWindow.wnd_promo, null, null);
                        }
                        else
                        {
                            AppLovin.ShowInterstitial();
                        }
                        break;
                    case 1:
                        AppLovin.ShowInterstitial();
                        break;
                    case 2:
                        GoogleAdsHandler.ShowInterstitial();
                        break;
                }
            }
        }

        /// <summary>
        /// True when the promo folder holds any file with the promo extension. Directory.GetFiles
        /// throws if the folder does not exist.
        /// </summary>
        public static bool CheckPromo()
        {
            return Directory.GetFiles(PromoController.FullPath).
                Where(f => f.EndsWith(PromoController.Extension)).ToArray().Length > 0;
        }
    }
