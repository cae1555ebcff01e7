/*
 * Single-instance manager that holds a pet list and, at creation, precomputes twelve world
 * positions on a grid three columns wide and four rows deep. addPet refuses new pets once petList
 * holds twelve entries.
 */
using System.Collections.Generic;

using UnityEngine;

using Monster.Core;

namespace Monster {
	//宠物管理
	public class PetManager
	{                    
		 
		private static  PetManager	_instance;

		public List<PetAI> petList;
		
		public List<Vector3> posList;
        public Transform parent;

		private float offsetX = 1.72f;  
        private float offsetZ = 3f;  
        private Vector3 startPoint = new Vector3(0.54f, 0.53f, -1.8f);

		private PetManager(){
			petList = new List<PetAI>();
			initOrgPetsPos();
		}
		public static PetManager getInstance(){
			if(_instance == null){
				_instance = new PetManager();
		    }
			return _instance;
		}          
      
         
        private void initOrgPetsPos(){
			posList = new List<Vector3>();          
            // Slot i goes to column i % 3, stepping along -X by offsetX, and row i / 3, stepping
            // along +Z by offsetZ plus a fixed 1. For example i = 4 gives column 1, row 1: x =
            // 0.54 - 1.72 = -1.18 and z = -1.8 + 3 + 1 = 2.2, with y fixed at 0.53.
            for (int i = 0; i < 12; i ++) {
                int beginX = i % 3;
                int beginZ = i / 3;
                float posX = startPoint.x - beginX * offsetX;
                float posZ = startPoint.z + beginZ * offsetZ + 1f;
                Vector3 pos = new Vector3(posX, startPoint.y, posZ);

				posList.Add(pos);
				
            }
        }
		
		public void addPet(int lv, int posIndex){
			
			// Twelve matches the number of precomputed slots in posList.
			if(petList.Count >= 12){
				Debug.LogError("宠物已满 !");
				return;
			}
			
     	}
		

	}
	
	

}
