/*
 * Turns the object each frame so its forward axis points from the main camera toward it. While
 * isRotate is set, OnDrag also spins it around local Y.
 */
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class Face3DUI : MonoBehaviour
    {
        public bool face3D = true;
        public bool isRotate;
        public float rotateRate = 1.5f;

        void Update()
        {
            if (face3D)
            {
            
                var face3dUIGoDir = Vector3.zero;
                if(Camera.main!=null)
                    face3dUIGoDir = transform.position - Camera.main.transform.position;
                var targetRotation = Quaternion.LookRotation(face3dUIGoDir);
                transform.rotation = targetRotation;
            }
        }




        void OnDrag(Vector2 delta)
        {
            if (isRotate)
            {
                Vector3 dir = transform.localEulerAngles;
                // A horizontal drag of 10 at rotateRate 1.5 adds 15 degrees.
                dir.y += delta.x * rotateRate;
                transform.localEulerAngles = dir;
            }
            
        }
    }
}
