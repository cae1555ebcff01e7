/*
 * Makes particle and mesh effects clip to a scroll view. In Start it swaps each matching
 * material's shader for its paired replacement and gives those materials the scroll view's
 * world-space rectangle as "_Area". The area is computed once, so later moves of the scroll view
 * are not reflected.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class ClipParticle:MonoBehaviour
    {
        /// <summary>
        /// oldNames and newNames are paired by index: a shader named oldNames[i] becomes
        /// newNames[i].
        /// </summary>
        public string[] oldNames = new []{"Particles/Additive"};
        public string[] newNames = new []{"Particles/Additive(Clip)"};

        public RectTransform scrollView;

        void Start()
        {
            List<Material> allMats = new List<Material>();
            ParticleSystem[] cs = this.GetChildren<ParticleSystem>();
            for (int i = 0 ; i < cs.Length ; i ++)
            {
                ParticleSystem c = cs[i];
                // Renderer.material gives this renderer its own material instance, so the swap and
                // _Area leave the shared asset unchanged.
                Material m = c.GetComponent<Renderer>().material;
                int index = findIndex(m.shader.name);
                if (index >= 0)
                {
                    m.shader = Shader.Find(newNames[index]);
                    allMats.Add(m);
                }
            }

            MeshRenderer[] cs1 = GetComponentsInChildren<MeshRenderer>();
            for (int i = 0 ; i < cs1.Length ; i ++)
            {
                MeshRenderer c = cs1[i];
                Material m = c.material;
                int index = findIndex(m.shader.name);
                if (index >= 0)
                {
                    m.shader = Shader.Find(newNames[index]);
                    allMats.Add(m);
                }
            }

            Vector4 vector = calcClipArea();
            Debug.LogError(" cccccccccccc "+vector);
            for (int i = 0 ; i < allMats.Count ; i ++)
            {
                allMats[i].SetVector("_Area",vector);
            }
        }

        private Vector4 calcClipArea()
        {
            Vector3 pos = scrollView.position;
            Transform tf = this.GetParent<Canvas>().transform;
            Rect rect = scrollView.rect;
            
           // This is scrollView's rect in world space as (xMin, yMin, xMax, yMax), including its
           // position and the scale of the canvas and parents.
           Vector3 min = scrollView.TransformPoint(new Vector3(rect.xMin, rect.yMin, 0));
           Vector3 max = scrollView.TransformPoint(new Vector3(rect.xMax, rect.yMax, 0));
           // Min and max are taken per axis because rotation or negative scale can make the
           // transformed min corner the larger one.
           return new Vector4(){x = Mathf.Min(min.x, max.x) , y = Mathf.Min(min.y, max.y) , z = Mathf.Max(min.x, max.x) , w = Mathf.Max(min.y, max.y)};
        }

        /// <summary>
        /// Returns -1 when no name matches, which leaves that material untouched.
        /// </summary>
        private int findIndex(string shaderName)
        {
            for (int i = 0 ; i<oldNames.Length ; i ++)
            {
                if (shaderName == oldNames[i])
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
