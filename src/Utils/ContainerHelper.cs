/*
 * Helpers for showing, hiding and reparenting game objects, and for moving pooled MonoBehaviours
 * from an in-use list to a free list. Depending on the activation mode, hiding either disables the
 * object or parks it at a far-off local position. Reparenting keeps the object's local position,
 * rotation and scale, not its world pose.
 */
using System.Collections.Generic;
using System.Linq;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace Utils
{
    public static class ContainerHelper
    {
        /// <summary>
        /// Far-off local position where MoveTransform mode parks hidden objects; z is 0.
        /// </summary>
        public static readonly Vector3 HiddenPosition = new(100000, 100000);

        /// <summary>
        /// Only SettingActive has an effect here; an object hidden with MoveTransform is not moved
        /// back, so the caller must restore its position itself.
        /// </summary>
        public static void Activate(GameObject item, GameObjectActivationMode activationMode)
        {
            switch (activationMode)
            {
                case GameObjectActivationMode.SettingActive:
                    item.gameObject.SetActive(true);
                    break;
            }
        }

        public static void Deactivate(this GameObject item, GameObjectActivationMode activationMode)
        {
            switch (activationMode)
            {
                case GameObjectActivationMode.SettingActive:
                    item.gameObject.SetActive(false);
                    break;
                case GameObjectActivationMode.MoveTransform:
                    item.transform.localPosition = HiddenPosition;
                    break;
            }
        }

        /// <summary>
        /// SetParent keeps the world pose by default, which changes the local values; restoring the
        /// saved locals gives the item the same offset under the new parent.
        /// </summary>
        public static void SetParentSavingTransformLocals(GameObject item, Transform parent)
        {
            //Сохраняем трансформу предмета
            var localPosition = item.transform.localPosition;
            var localRotation = item.transform.localRotation;
            var localScale = item.transform.localScale;

            //Назначаем родителя
            item.transform.SetParent(parent);

            //Восстанавливаем трансформу предмета
            item.transform.localPosition = localPosition;
            item.transform.localRotation = localRotation;
            item.transform.localScale = localScale;
        }

        public static void SetParentSavingTransformLocals<T>(T item, Transform parent) where T : IEntityPrefabWithGameObject
        {
            var transform = item.transform;
            // Does nothing when the item already sits under this parent, compared by instance id.
            if (transform.parent != null && transform.parent.GetInstanceID() == parent.GetInstanceID()) return;

            //Сохраняем трансформу предмета
            var localPosition = transform.localPosition;
            var localRotation = transform.localRotation;
            var localScale = transform.localScale;

            //Назначаем родителя
            transform.SetParent(parent);

            //Восстанавливаем трансформу предмета
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            transform.localScale = localScale;
        }

        public static void ResetObject<T>(List<T> freeContainer, List<T> currentContainer) where T : MonoBehaviour
        {
            //Процедура деактивации объектов
            if (currentContainer.Any())
            {
                // Copies the list first, because removing items from currentContainer while
                // enumerating it would throw.
                List<T> itemsForMove = new(currentContainer.Count);
                foreach (var obj in currentContainer)
                {
                    itemsForMove.Add(obj);
                }

                foreach (var item in itemsForMove)
                {
                    currentContainer.Remove(item);
                    freeContainer.Add(item);
                }
            }

            if (!freeContainer.Any()) return;

            // Every free item is disabled, including ones that were already free before this call.
            foreach (var obj in freeContainer)
            {
                obj.gameObject.SetActive(false);
            }
        }
    }
}
