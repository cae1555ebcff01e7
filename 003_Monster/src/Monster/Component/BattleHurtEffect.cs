/*
 * Flashes a hit tint on a model by appending a newly built hit material to every
 * SkinnedMeshRenderer beneath it and stripping it again after ten FixedUpdate ticks. showHitEffect
 * and showHitEffectT differ only in the shader of that material. A call during an active flash
 * only restarts the ten-tick count and adds no second material. hideHitEffect removes materials
 * whose name contains WarHitEffect.
 */
using UnityEngine;

namespace Monster.Component{
	public class BattleHurtEffect : MonoBehaviour {


		bool isShow;
        

        void Awake()
        {



        }

		private string path = "Art/Shader/WarHitEffect.mat";
		private string path2 = "Art/Shader/WarHitEffect2.mat";


        int showFrameCount = 0;
        /// <summary>
        /// Counts fixed ticks only while shown; the tenth tick after the last show or restart
        /// removes the material, about 0.2 s at Unity's default 0.02 s fixed step.
        /// </summary>
        void FixedUpdate() {
            if (!isShow)
            {
                return;
            }

            showFrameCount++;

            if (showFrameCount >= 10)
            {
                isShow = false;

                hideHitEffect();



            }
        }

		public void showHitEffectT(){






			if (isShow) {
				showFrameCount = 0;
				return;
			}
			
			showFrameCount = 0;
			
			// With no skinned renderers isShow stays false, so nothing is appended and the count
			// never starts.
			SkinnedMeshRenderer[] gens = GetComponentsInChildren<SkinnedMeshRenderer>();


			Material mat =  getHitMaterial2();

			foreach (SkinnedMeshRenderer gen in gens) {
				isShow = true;
				// Copies the renderer's current materials into an array one slot longer and puts
				// the hit material in the last slot.
				Material[] newStaff = new Material[gen.materials.Length + 1];
				
				int index = 0;
				foreach (Material v in gen.materials) {
					newStaff[index] = v;
					index ++;
				}
				
				
				newStaff[gen.materials.Length] = mat;
				
				gen.materials = newStaff;
			}
		}

		/// <summary>
		/// Builds a new Material from a named custom shader on every call and sets _RimColor and
		/// _InnerColor to the same parsed colour.
		/// </summary>
		private Material getHitMaterial()
		{
			Material mat =   new Material(Shader.Find("Custom/WarHitEffect"));
			
			Color  rimColor ;
			
			ColorUtility.TryParseHtmlString("#FF000080",out rimColor);
			
			
			Color  innerColor ;
			
			ColorUtility.TryParseHtmlString("#FF000080",out innerColor);
			
			mat.SetColor("_RimColor",rimColor);
			
			mat.SetColor("_InnerColor",innerColor);

			return mat;
		}

		private Material getHitMaterial2()
		{
			Material mat =   new Material(Shader.Find("Custom/WarHitEffect2"));
			
			Color  rimColor ;
			
			ColorUtility.TryParseHtmlString("#FF000080",out rimColor);
			
			
			Color  innerColor ;
			
			ColorUtility.TryParseHtmlString("#FF000080",out innerColor);
			
			mat.SetColor("_RimColor",rimColor);
			
			mat.SetColor("_InnerColor",innerColor);
			
			return mat;
		}

		public void showHitEffect(){


			if (isShow) {
				showFrameCount = 0;
				return;
			}
	
			showFrameCount = 0;

			SkinnedMeshRenderer[] gens = GetComponentsInChildren<SkinnedMeshRenderer>();

			Material mat = getHitMaterial();

			foreach (SkinnedMeshRenderer gen in gens) {
				isShow = true;
				Material[] newStaff = new Material[gen.materials.Length +1];

				int index = 0;
				foreach (Material v in gen.materials)
				{
					newStaff[index] = v;
					index ++;
				}
				

				newStaff[gen.materials.Length] = mat;

				gen.materials = newStaff;
			}
		
		}

		void hideHitEffect()
		{
			SkinnedMeshRenderer[] gens = GetComponentsInChildren<SkinnedMeshRenderer>();
			
			
			foreach (SkinnedMeshRenderer gen in gens) {
				// The new array is one shorter; materials named WarHitEffect are skipped and the
				// others are copied in order until it is full.
				Material[] newStaff = new Material[gen.materials.Length - 1];
                
				int curCount = 0;
				
				int realIndex = 0;
                
				foreach (Material v in gen.materials)
				{
					if(gen.materials[curCount].name.Contains("WarHitEffect"))
					{
						curCount++;
					}
					else
					{
						if(realIndex >= newStaff.Length)
						{
							break;
						}
						
						newStaff[realIndex] =gen.materials[curCount];
						curCount++;
						realIndex ++;
					}
					
				}
				
				gen.materials = newStaff;
				
				
			}
			isShow = false;
		}
	}
}
