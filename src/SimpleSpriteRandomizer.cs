/*
 * At Start, shows one sprite picked at random from a list; an empty or unset list logs an error
 * instead.
 */
using System;
using UnityEngine;

public class SimpleSpriteRandomizer : MonoBehaviour
{
    [SerializeField] private Sprite[] _sprites;
    [SerializeField] private SpriteRenderer _renderer;
    /// <summary>
    /// Shared by every instance, so all picks draw from one sequence.
    /// </summary>
    private static readonly System.Random SharedRandom = new System.Random();


    public void Start()
    {
        if (_sprites != null && _sprites.Length != 0)
        {
            var random = SharedRandom;
            // The upper bound of Next is exclusive, so the index runs from 0 to Length - 1.
            _renderer.sprite = _sprites[random.Next(0, _sprites.Length)];
        }
        else
        {
            Debug.LogError("SimpleSpriteRandomizer is empty! Object: " + gameObject.name);
        }
    }
}
