/*
 * Reveals a phrase in a TextMeshPro text one character or one word at a time, with a fixed delay
 * between steps. Only one reveal runs at a time: starting another stops the previous coroutine.
 * TryForceFinPhrase stops the current reveal and shows the whole phrase at once, and _isInProgress
 * tells whether a reveal is unfinished.
 */
using System.Collections;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextAnimationComponent : MonoBehaviour
{
    [SerializeField] 
    private TextMeshProUGUI _text;
    public TMP_FontAsset Font
    {
        get => _text.font;
        set
        {
            if (_text.font != value)
                _text.font = value;
        }
    }
    
    /// <summary>
    /// Kept so that StopCoroutine can stop the exact enumerator that was started.
    /// </summary>
    private IEnumerator _animation;
    private bool _isInProgress;
    private string _phrase;

    public void SymbolsReadEffect(string phrase, float delay)
    {
        _phrase = phrase;
        PlayAnimation(ReadBySymbol(delay));
    }

    public void WordsReadEffect(string phrase, float delay)
    {
        _phrase = phrase;
        PlayAnimation(ReadByWords(delay));
    }
    
    /// <summary>
    /// Returns true only when a reveal was cut short. After a finished reveal it returns false and
    /// leaves the text as it is.
    /// </summary>
    public bool TryForceFinPhrase()
    {
        if (_isInProgress)
        {
            InterruptSay();
            _text.text = _phrase;
            _isInProgress = false;
            return true;
        }

        return false;
    }
    
    private void PlayAnimation(IEnumerator animation)
    {
        InterruptSay();
        _animation = animation;
        StartCoroutine(_animation);
    }
    
    private void InterruptSay()
    {
        if (_animation != null)
        {
            StopCoroutine(_animation);
            _animation = null;
        }
    }

    private IEnumerator ReadBySymbol(float delay)
    {
        _isInProgress = true;

        var phraseParts = _phrase.ToCharArray();
        var result = "";

        // An empty phrase never writes, so the previous text stays.
        foreach (var part in phraseParts)
        {
            result += part;
            _text.text = result;
            yield return new WaitForSeconds(delay);
        }

        _isInProgress = false;
    }

    private IEnumerator ReadByWords(float delay)
    {
        _isInProgress = true;

        // Each word gets a trailing space, so the finished text ends in a space; for example, "ab
        // cd" shows "ab " and then "ab cd ". Repeated spaces yield empty words that still cost a
        // delay each.
        var phraseParts = _phrase.Split(' ');
        var result = "";

        foreach (var part in phraseParts)
        {
            result += part + " ";
            _text.text = result;
            yield return new WaitForSeconds(delay);
        }

        _isInProgress = false;
    }

    /// <summary>
    /// Logs a missing text component or value, then assigns anyway. It does not stop a running
    /// reveal, whose next step overwrites this text.
    /// </summary>
    public void SetText(string text)
    {
        if(_text == null)
            Debug.LogError("TextAnimationComponent: _text is NULL!");
        if(text == null)
            Debug.LogError("TextAnimationComponent: text is NULL!");
        
        _text.text = text;
    }
}
