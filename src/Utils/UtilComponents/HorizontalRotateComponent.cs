/*
 * Moves the object right at Speed units per second on each physics step and snaps it back to its
 * start once it passes 32.06 units beyond it.
 */
using UnityEngine;

namespace Utils.UtilComponents
{
	public class HorizontalRotateComponent : MonoBehaviour
	{
		public float Speed = 0.5f;

		private Vector3 _startPosition;
		public SpriteRenderer Sprite;

		public void Start()
		{
			_startPosition = transform.position;
		}

		public void FixedUpdate()
		{
			transform.Translate(new Vector3(1, 0, 0) * Speed * Time.fixedDeltaTime);
			if (transform.position.x > (32.06) + _startPosition.x)
			{
				transform.position = _startPosition;
			}

		}
	}
}
