/*
 * Declares an empty MonoBehaviour; attaching it adds no behaviour.
 */
using Global;
using SceneMain;
using UnityEngine;

namespace Utils.UtilComponents
{
   public class SceneFadeComponent : MonoBehaviour
   {
   }
}
