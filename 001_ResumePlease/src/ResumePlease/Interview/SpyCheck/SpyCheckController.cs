/*
 * A component whose spy check publishes an Event_SpyCharacter with the current interview
 * character's config ID through InterviewManager and always returns true. Setup only defers to the
 * base, and Init does nothing.
 */
using ResumePlease.Interview.Level;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.SpyCheck
{
    public class SpyCheckController : Component
    {
        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
        }

        public void Init()
        {
        }

        public bool PerformSpyCheck()
        {
            var character = LevelManager.Instance.currentInterviewCharacter;
            InterviewManager.Instance.Publish(new Event_SpyCharacter(character.Config.GetID()));
            return true;
        }
    }
}
