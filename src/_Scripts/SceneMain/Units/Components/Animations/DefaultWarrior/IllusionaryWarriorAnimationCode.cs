/*
 * The only animation codes for the illusionary warrior are idle, facing back or front.
 */
namespace SceneMain.Components.Animations.DefaultWarrior
{
    public enum IllusionaryWarriorAnimationCode
    {
        IdleBack = 0,
        IdleFront = 1
    }
}
