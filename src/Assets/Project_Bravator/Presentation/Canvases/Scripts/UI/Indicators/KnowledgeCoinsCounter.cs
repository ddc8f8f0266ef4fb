/*
 * Writes the global progress points count into the counter text when UpdateView is called; _image
 * is not touched.
 */
using static Bravator.Core.Domain.Environments.GlobalScope;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KnowledgeCoinsCounter: MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _counterText;

    [SerializeField]
    private Image _image;

    public void UpdateView()
    {
        _counterText.text = ProgressPointsService.ProgressPointsCount.ToString();
    }
}
