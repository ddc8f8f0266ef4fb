/*
 * Shows a quest marker over a building. It plays an animator trigger for the available, locked and
 * in-danger quest states and hides itself in the others. While hidden, it reports no selection or
 * hover target; while visible, it forwards both to the building prefab. It is inactive for
 * raycasts whenever the movable camp is selected.
 */
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using SceneMain;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Buildings;
using SceneMain.Prefabs.Interfaces;
using System;
using UnityEngine;

public class QuestStateWatcherPrefab : MonoBehaviour, IRayCastProvider
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private Animator animator;

    private ISelectableBuildingPrefab _buildingPrefab;
    private bool _isHidden;

    public IGlobalSelectable SelectObject => _isHidden ? null : _buildingPrefab;
    public IRaycastClickable ClickObject => null;
    public IRayCastHoverable HoverObject => _isHidden ? null : _buildingPrefab;
    public int SelectPriority => 1;
    public bool IsActive => !MainController.Instance.MovableCampSelected;

    public void Init(ISelectableBuildingPrefab buildingPrefab, IQuestLine questLine)
    {
        _buildingPrefab = buildingPrefab;

        questLine.OnQuestKeeperStateChanged += UpdateState;
        UpdateState(questLine.State);
    }

    public void UpdateState(QuestKeeperState state)
    {
        // Reset first, so only the hidden states below set it back to true.
        _isHidden = false;
        switch (state)
        {
            case QuestKeeperState.None:
            case QuestKeeperState.Progress:
            case QuestKeeperState.WaitOrder:
            case QuestKeeperState.Done:
                _isHidden = true;
                // Clearing the sprite removes the marker visually, together with the animator
                // being disabled below.
                spriteRenderer.sprite = null;
                break;

            case QuestKeeperState.Available:
                animator.SetTrigger("YellowQuestion");
                break;

            case QuestKeeperState.Locked:
                animator.SetTrigger("Lock");
                break;

            case QuestKeeperState.InDanger:
                animator.SetTrigger("InDanger");
                break;

            default:
                // Any state value without a case here throws.
                throw new Exception($"Неизвесное состояние ({state}) для наблюдателя задания");
        }
        // The animator runs only for the three triggered states, so a hidden marker stays still
        // with no sprite.
        animator.enabled = state == QuestKeeperState.Available || state == QuestKeeperState.Locked || state == QuestKeeperState.InDanger;
    }
}
