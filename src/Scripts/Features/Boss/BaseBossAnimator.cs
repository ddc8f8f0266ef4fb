/*
 * Base for boss cutscenes played as coroutines on this object. When nothing is playing,
 * PlayAnimation first binds space to SkipAnimation, clears the selection, adds a full blocker
 * keyed by instance ID and saves the camera position and zoom. It then starts the coroutine and
 * puts the 2D prefab into animation mode; FinishAnimation undoes the binding, the blocker and the
 * mode. SetTrigger forwards Animator triggers, and a trigger set with canInterrupt false locks out
 * later ones until EnableInterruptTrigger runs.
 */
using System.Collections;
using Global;
using SceneMain;
using SceneMain.Messengers;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;
using Utils;

public abstract class BaseBossAnimator : EntityPrefab
{
    /// <summary>
    /// Starts true, so the first trigger always goes through.
    /// </summary>
    private bool _canInterruptTrigger = true;
    private IEnumerator _currentAnimation;

    [SerializeField] private Animator _animator;

    protected BaseUnitPrefabWithRegularAnimator2D Prefab2D;

    protected Vector3 StartAnimationPlayerCameraPos;
    protected float StartAnimationPlayerCameraZoom;

    /// <summary>
    /// True from PlayAnimation until FinishAnimation clears the field.
    /// </summary>
    public bool AnimationOnProcessing => _currentAnimation != null;

    /// <summary>
    /// Prefab2D is used by PlayAnimation and FinishAnimation, so Init has to run before either.
    /// </summary>
    public virtual void Init(BaseUnitPrefabWithRegularAnimator2D boss)
    {
        Prefab2D = boss;
    }

    public void EnableInterruptTrigger()
    {
        _canInterruptTrigger = true;
    }

    public void SetTrigger(string triggerName, bool canInterrupt = true)
    {
        // While locked, a trigger is dropped with a warning, not queued.
        if (_canInterruptTrigger == false)
        {
            Debug.LogWarning($"Try set trigger! Can interrupt: {_canInterruptTrigger} | {triggerName}");
            return;
        }

        _canInterruptTrigger = canInterrupt;
        _animator.SetTrigger(triggerName);
    }

    public void ChangeAnimationController(RuntimeAnimatorController controller)
    {
        _animator.runtimeAnimatorController = controller;
    }

    protected void PlayAnimation(IEnumerator bossAnimation)
    {
        Debug.LogWarning($"PlayAnimation | AnimationOnProcessing: {AnimationOnProcessing}");

        if (AnimationOnProcessing == false)
        {
            PreparingToStartAnimation();
        }
        else
        {
            Debug.LogWarning("PlayAnimation | Stop _currentAnimation");
            // A new animation replaces a running one without repeating the setup, so the space
            // handler and blocker are added only once and the camera snapshot from the first
            // animation is kept.
            StopCoroutine(_currentAnimation);
        }

        _currentAnimation = bossAnimation;
        Debug.LogWarning("PlayAnimation | Start new animation");
        StartCoroutine(_currentAnimation);
        
        Prefab2D.EnableAnimationMode();
    }

    /// <summary>
    /// Restores the camera to the snapshot from PreparingToStartAnimation and unlocks triggers,
    /// because the skipped animation may have left them locked.
    /// </summary>
    protected virtual void SkipAnimation(object sender, System.EventArgs e)
    {
        Debug.LogWarning("Call SkipAnimation");
        StopCoroutine(_currentAnimation);
        FinishAnimation();

        var playerCamera = MainController.Instance.Camera2DController.Camera;
        playerCamera.transform.position = StartAnimationPlayerCameraPos;
        playerCamera.orthographicSize = StartAnimationPlayerCameraZoom;

        EnableInterruptTrigger();
    }

    protected virtual void FinishAnimation()
    {
        Debug.LogWarning("Call FinishAnimation");
        GlobalBlockerObserver.Instance.RemoveBlocker(GetInstanceID());
        InputController.Instance.OnSpacePressed -= SkipAnimation;
        // Clearing the field makes the next PlayAnimation run the setup again.
        _currentAnimation = null;

        Prefab2D.DisableAnimationMode();
    }

    private void PreparingToStartAnimation()
    {
        Debug.LogWarning("Call PreparingToStartAnimation");
        InputController.Instance.OnSpacePressed += SkipAnimation;
        GlobalSelectObserver.ClearSelection();
        GlobalBlockerObserver.Instance.AddFullBlocker(GetInstanceID());
        var playerCamera = MainController.Instance.Camera2DController.Camera;
        StartAnimationPlayerCameraPos = playerCamera.transform.position;
        StartAnimationPlayerCameraZoom = playerCamera.orthographicSize;
    }
}
