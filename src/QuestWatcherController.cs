/*
 * Keeps a scene-wide reference to one controller that, for each quest line, spawns a state watcher
 * and a progress-bar watcher under a given container. The pair is stored in a dictionary keyed by
 * the quest line.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs;
using UnityEngine;

public class QuestWatcherController : MonoBehaviour
{
    #region structs

    private struct QuestWatcher
    {
        public QuestStateWatcherPrefab QuestStateWatcher;
        public QuestProgressBarWatcherPrefab QuestProgressBarWatcher;

        public QuestWatcher(QuestStateWatcherPrefab stateWatcher,
            QuestProgressBarWatcherPrefab progressWatcher)
        {
            QuestProgressBarWatcher = progressWatcher;
            QuestStateWatcher = stateWatcher;
        }
    }

    #endregion

    public static QuestWatcherController Instance { get; private set; }

    [SerializeField] private QuestProgressBarWatcherPrefab _questProgressBarWatcher;
    [SerializeField] private QuestStateWatcherPrefab _questStateWatcher;

    private Dictionary<IQuestLine, QuestWatcher> _watchers
        = new Dictionary<IQuestLine, QuestWatcher>();

    public void Awake()
    {
        // The first instance to wake keeps Instance; any later instance does not replace it.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void InitWatcher(BaseBuildingPrefab buildingPrefab, IQuestLine questLine, Transform container)
    {
        var stateWatcher = Instantiate(_questStateWatcher, container);
        stateWatcher.Init(buildingPrefab, questLine);

        var progressWatcher = Instantiate(_questProgressBarWatcher, container);
        progressWatcher.Init(questLine);

        var questWatcher = new QuestWatcher(stateWatcher, progressWatcher);
        // Dictionary.Add throws if this quest line is already registered, so InitWatcher must be
        // called only once per quest line.
        _watchers.Add(questLine, questWatcher);
    }
}
