/*
 * Unity behaviour whose Awake creates the GameManager singleton when none exists;
 * GameResourceManager also runs its loading coroutine on it.
 */
using GardeRen.Core.Singletons;
using GardeRen4unity;

namespace ResumePlease
{
    /// <summary>
    /// 游戏场景启动初始化游戏数据
    /// </summary>
    public class GameManagerBhv : SingletonGlobalBehaviour<GameManagerBhv>
    {
        protected override void Awake()
        {
            base.Awake();

            if (!GameManager.HasInstance())
                GameManager.CreateInstance();
        }
    }
}
