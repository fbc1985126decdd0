/*
 * Replaces the dynamic-mesh object with a fresh copy each time its button is pressed. The copy's
 * Start rebuilds the triangle with the next vertex rotation.
 */
using UnityEngine;

namespace Sandbox.GfxTest
{
    public class GfxTestMesh : MonoBehaviour
    {
        public GfxTestDynamicMesh mesh;

        // Use this for initialization
        void Start()
        {

        }


        void OnGUI()
        {


            if (GUI.Button(new Rect(256, 64, 128, 128), "mesh"))
            {
                // The clone is made before the original is destroyed, and the field then points at
                // the clone.
                var p = Instantiate(mesh);
                DestroyObject(mesh.gameObject);
                p.transform.SetParent(transform);
                mesh = p;
            }
        }
    }
}
