using System;
using UnityEngine;

public class SimpleSpriteRandomizer : MonoBehaviour
{
    [SerializeField] private Sprite[] _sprites;
    [SerializeField] private SpriteRenderer _renderer;


    public void Start()
    {
        if (_sprites != null && _sprites.Length != 0)
        {
            var random = new System.Random();
            _renderer.sprite = _sprites[random.Next(0, _sprites.Length)];
        }
        else
        {
            Debug.LogError("SimpleSpriteRandomizer is empty! Object: " + gameObject.name);
        }
    }
}
