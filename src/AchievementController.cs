using UnityEngine;
using Steamworks;

/// <summary>
/// Wraps Steam achievement calls. Each named method sets its achievement by default and clears it
/// when passed false.
/// </summary>
public class AchievementController{
    public static bool CheckAchievement(string AchievementName) {
        // Stays false when Steam is not initialized.
        bool Achievement = false;
        if (SteamManager.Initialized) {
            SteamUserStats.GetAchievement(AchievementName, out Achievement);
        }

        return Achievement;
    }

    public static void ScareHell(bool GetAchievement = true) {
        // Set path: the unlock and StoreStats are sent only when the achievement is not already
        // reported as unlocked. Clear path: always clears and stores, with no check.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_ScareHell")) {
                SteamUserStats.SetAchievement("ACH_ScareHell");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_ScareHell");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void DarknessCome(bool GetAchievement = true) {
        // Same set-or-clear pattern as ScareHell, for ACH_DarknessCome.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_DarknessCome")) {
                SteamUserStats.SetAchievement("ACH_DarknessCome");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_DarknessCome");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void Safe(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_Safe.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_Safe")) {
                SteamUserStats.SetAchievement("ACH_Safe");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_Safe");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void Light(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_Light.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_Light")) {
                SteamUserStats.SetAchievement("ACH_Light");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_Light");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void PlayGame(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_PlayGame.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_PlayGame")) {
                SteamUserStats.SetAchievement("ACH_PlayGame");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_PlayGame");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void DarknessLight(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_DarknessLight.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_DarknessLight")) {
                SteamUserStats.SetAchievement("ACH_DarknessLight");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_DarknessLight");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void Checkpoint(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_Checkpoint.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_Checkpoint")) {
                SteamUserStats.SetAchievement("ACH_Checkpoint");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_Checkpoint");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void Troublemaker(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_Troublemaker.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_Troublemaker")) {
                SteamUserStats.SetAchievement("ACH_Troublemaker");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_Troublemaker");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void Coward(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_Coward.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_Coward")) {
                SteamUserStats.SetAchievement("ACH_Coward");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_Coward");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void MonsterLover(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_MonsterLover.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_MonsterLover")) {
                SteamUserStats.SetAchievement("ACH_MonsterLover");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_MonsterLover");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void RainOfCubes(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_RainOfCubes.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_RainOfCubes")) {
                SteamUserStats.SetAchievement("ACH_RainOfCubes");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_RainOfCubes");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void Traveler(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_Traveler.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_Traveler")) {
                SteamUserStats.SetAchievement("ACH_Traveler");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_Traveler");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void FearForAll(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_FearForAll.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_FearForAll")) {
                SteamUserStats.SetAchievement("ACH_FearForAll");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_FearForAll");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void MysteryGirl(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_MysteryGirl.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_MysteryGirl")) {
                SteamUserStats.SetAchievement("ACH_MysteryGirl");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_MysteryGirl");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    public static void MysteryBoy(bool GetAchievement = true) {
        // Same set-or-clear pattern, for ACH_MysteryBoy.
        if (GetAchievement) {
            //Set achievement ready
            if (!CheckAchievement("ACH_MysteryBoy")) {
                SteamUserStats.SetAchievement("ACH_MysteryBoy");

                //Send data to Steam
                SteamUserStats.StoreStats();
            }
        } else {
            //Clear achievement
            SteamUserStats.ClearAchievement("ACH_MysteryBoy");

            //Send data to Steam
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Clears every achievement ID this class knows, without checking SteamManager.Initialized. All
    /// changes are sent in one StoreStats at the end. A new ID must be added here and in GetAll.
    /// </summary>
    public static void ClearAll() {
        SteamUserStats.ClearAchievement("ACH_ScareHell");
        SteamUserStats.ClearAchievement("ACH_DarknessCome");
        SteamUserStats.ClearAchievement("ACH_Safe");
        SteamUserStats.ClearAchievement("ACH_Light");

        SteamUserStats.ClearAchievement("ACH_PlayGame");

        // ACH_LikeBat appears only in ClearAll and GetAll. It has no single set-or-clear method in
        // this class.
        SteamUserStats.ClearAchievement("ACH_LikeBat");

        SteamUserStats.ClearAchievement("ACH_DarknessLight");

        SteamUserStats.ClearAchievement("ACH_Checkpoint");
        SteamUserStats.ClearAchievement("ACH_Troublemaker");
        SteamUserStats.ClearAchievement("ACH_Coward");

        SteamUserStats.ClearAchievement("ACH_MonsterLover");
        SteamUserStats.ClearAchievement("ACH_RainOfCubes");
        SteamUserStats.ClearAchievement("ACH_Traveler");

        SteamUserStats.ClearAchievement("ACH_FearForAll");

        SteamUserStats.ClearAchievement("ACH_MysteryGirl");
        SteamUserStats.ClearAchievement("ACH_MysteryBoy");

        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Unlocks every ID without first checking whether it is already unlocked. All changes are sent
    /// in one StoreStats at the end.
    /// </summary>
    public static void GetAll() {
        SteamUserStats.SetAchievement("ACH_ScareHell");
        SteamUserStats.SetAchievement("ACH_DarknessCome");
        SteamUserStats.SetAchievement("ACH_Safe");
        SteamUserStats.SetAchievement("ACH_Light");

        SteamUserStats.SetAchievement("ACH_PlayGame");

        SteamUserStats.SetAchievement("ACH_LikeBat");

        SteamUserStats.SetAchievement("ACH_DarknessLight");

        SteamUserStats.SetAchievement("ACH_Checkpoint");
        SteamUserStats.SetAchievement("ACH_Troublemaker");
        SteamUserStats.SetAchievement("ACH_Coward");

        SteamUserStats.SetAchievement("ACH_MonsterLover");
        SteamUserStats.SetAchievement("ACH_RainOfCubes");
        SteamUserStats.SetAchievement("ACH_Traveler");

        SteamUserStats.SetAchievement("ACH_FearForAll");

        SteamUserStats.SetAchievement("ACH_MysteryGirl");
        SteamUserStats.SetAchievement("ACH_MysteryBoy");

        SteamUserStats.StoreStats();
    }
}
