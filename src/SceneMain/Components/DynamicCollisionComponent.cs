/*
 * Grows and shrinks a sphere collider on a child object over time, for a body that must also have
 * a Rigidbody. Init creates the child, tags it by side and starts it at radius zero. Activate
 * grows it to the configured size over the configured time, Deactivate shrinks it to zero over
 * that same time, and ResetSize zeroes it at once. A running resize coroutine is stopped before a
 * new one begins, so the last call wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SceneMain.Components
{
    [RequireComponent(typeof(Rigidbody))]
    public class DynamicCollisionComponent : MonoBehaviour
    {
        private SphereCollider _collider;
        private IEnumerator _changeSizeProcessing;
        private List<string> _tagsCollisionDetection;
        private float _growSize;
        private float _time;
        private float _colliderSize;

        /// <summary>
        /// Setting the size keeps the collider radius in step and disables the collider at zero or
        /// below, so a fully shrunk sphere touches nothing.
        /// </summary>
        protected float CurrentColliderSize
        {
            get => _colliderSize;
            set
            {
                _colliderSize = value;
                _collider.radius = _colliderSize;
                _collider.enabled = _colliderSize > 0f;
            }
        }
        
        public void Init(float growSize, float time, bool isBravatorSide)
        {
            // A non-null collider means Init has already run, so repeat calls change nothing.
            if(_collider != null)
                return; 
            
            var tag = isBravatorSide ? "DynamicCollision_Bravator" : "DynamicCollision_Player";
            // Collisions from objects carrying this object's own tag or the chosen side tag are
            // kept; any other tag is ignored from then on.
            _tagsCollisionDetection = new List<string> {gameObject.tag, tag};
            _growSize = growSize;
            _time = time;
            
            var targetObject = new GameObject {name = "DynamicCollisionObject"};
            targetObject.transform.SetParent(transform);
            targetObject.transform.localPosition = Vector3.zero;
            targetObject.tag = tag;
            _collider = (SphereCollider) targetObject.AddComponent(typeof(SphereCollider));
            CurrentColliderSize = 0f;

            var collider = gameObject.GetComponent<Collider>();
            if (collider != null)
            {
                // Keeps the sphere from colliding with this object's own collider.
                Physics.IgnoreCollision(collider, _collider);
            }
        }

        public void OnCollisionEnter(Collision collision)
        {
            if (!_tagsCollisionDetection.Contains(collision.gameObject.tag))
            {
                // The ignore is permanent for that pair, so a single contact from an untracked tag
                // removes that collider for good.
                Physics.IgnoreCollision(collision.gameObject.GetComponent<Collider>(), _collider);
            }
        }
        
        public void Activate()
        {
            ChangeSize(_growSize, _time);
        }
        
        public void ResetSize()
        {
            ChangeSize(0);
        }
        
        public void Deactivate()
        {
            ChangeSize(0, _time);
        }
        
        private void ChangeSize(float size, float time = 0)
        {
            if (_changeSizeProcessing != null)
            {
                StopCoroutine(_changeSizeProcessing);
                _changeSizeProcessing = null;
            }
            
            if (time > 0)
            {
                _changeSizeProcessing = ChangeSizeProcessing(size, time);
                StartCoroutine(_changeSizeProcessing);
            }
            else
            {
                CurrentColliderSize = size;
            }
        }

        private IEnumerator ChangeSizeProcessing(float size, float time)
        {
            var startSize = CurrentColliderSize;
            var timer = time;
            
            while (timer > 0)
            {
                // t falls from 1 toward 0, so the lerp factor 1 - t rises from 0. For example,
                // with time 1 and a step of 0.25, the sizes go 0, 25, 50 and 75 percent of the way
                // before the final assignment.
                var t = timer / time;
                var currentSize = Mathf.Lerp(startSize, size, 1 - t);
                CurrentColliderSize = currentSize;
                
                // Each step is the frame delta scaled by the game speed, and it is used both to
                // advance the timer and as the wait.
                var waitTime = Time.deltaTime * MainController.Instance.GameSpeed;
                timer -= waitTime;
                
                yield return new WaitForSeconds(waitTime);
            }

            // Sets the exact target, because the loop stops before the factor reaches 1.
            CurrentColliderSize = size;
        }
    }
}
