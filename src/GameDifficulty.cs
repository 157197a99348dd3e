/*
 * Keeps one live difficulty setting and turns it into a multiplier. A newly awakened instance
 * takes over from any existing one, copying its level before destroying the old object, so the
 * chosen level carries over to the replacement.
 */
using UnityEngine;

public class GameDifficulty : MonoBehaviour
{
    public enum DifficultyLevels{
        EasyPeasy = 1,
        LemonSqueezy = 2,
        Normal = 3,
        Unforgiving = 4,
        WTF = 5
    }

    public static GameDifficulty instance;

    public DifficultyLevels currentDifficulty = DifficultyLevels.Normal;

    public static float modifiedDifficulty{
        get{
            // Each step doubles from Normal: 0.25, 0.5, 1, 2, 4. Reading this needs instance to be
            // set.
            switch(instance.currentDifficulty){
                case DifficultyLevels.EasyPeasy:
                    return 0.25f;
                case DifficultyLevels.LemonSqueezy:
                    return 0.5f;
                case DifficultyLevels.Normal:
                    return 1f;
                case DifficultyLevels.Unforgiving:
                    return 2f;
                case DifficultyLevels.WTF:
                    return 4f;
                // Undefined levels, such as the result of SetGameDifficulty(7), fall back to 1.
                default:
                    return 1f;
            }
        }
    }

    void Awake(){

        if(instance){
            currentDifficulty = instance.currentDifficulty;
            Destroy(instance.gameObject);
            instance = this;
        } else {
            instance = this;
        }
    }

    public void SetGameDifficulty(int value){
        // Both overloads write to the live instance, whichever component they are called on.
        instance.currentDifficulty = (DifficultyLevels) value;
    }

        public void SetGameDifficulty(DifficultyLevels value){
        instance.currentDifficulty = value;
    }
}
