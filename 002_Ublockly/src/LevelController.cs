/*
 * Holds unlock flags for levels and for groups of levels, and a singleton controller whose
 * GetProgress replaces its stored progress with a new, empty LevelProgress.
 */
using System.Collections.Generic;
using socket_Test.Gzip;

public class Level
{
    public bool unlock;

}
public class GameCopy
{
    public List<Level> Levels;

    public bool unlock;
}
public class LevelProgress
{
    public List<Level> GameCopys;
}
public class LevelController: Singleton<LevelController>
{
    LevelProgress levelProgress;
    public void GetProgress()
    {
         levelProgress = new LevelProgress();
    }
    public void SubmitProgress()
    {

    }
    public void UnLockLevel()
    {

    }
    public void UnLockGameCopy()
    {

    }
 }
