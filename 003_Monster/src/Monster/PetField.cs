/*
 * PetField lays out a 3x3 grid of seat tables, keeps one pet object on each occupied seat in step
 * with PetModel's seat data, and turns touch-down, drag and touch-up events from EventManager into
 * pet drags. On touch-down a raycast picks the pet on the touched seat. On drag the pet follows
 * the ground point under the pointer, and the table or RetriveColl under it is highlighted. On
 * touch-up the pet is sold over RetriveColl, moved to an empty seat, merged with an identical pet
 * that has a next level, swapped with a different pet, or snapped back to its own seat. Model
 * changes are followed by updatePetView, which destroys stale pet objects and loads missing ones
 * asynchronously, while isBuyPet and isMergering carry the triggering action into that load
 * callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FrameWork.Core;
using FrameWork;
using Monster.Core;

namespace Monster {
    /// <summary>
    /// Tracks the retriveAnim state during a drag: outDrag while the pointer is off RetriveColl,
    /// toDrag once "open2" has been played.
    /// </summary>
    enum E_PetDragSt {
        outDrag,
        toDrag,
        doneDrag
    }

    public class PetField : View {
        
        private bool isTouch = false;
        GameObject touchPet;
        /// <summary>
        /// Ground point under the touch at touch-down, written by checkTouchHit; drag offsets are
        /// measured from it.
        /// </summary>
        Vector3 _hitGround;
        /// <summary>
        /// World position of the dragged pet at touch-down, the base that the ground offset is
        /// added to.
        /// </summary>
        Vector3 _touchPetPos;
        /// <summary>
        /// Template seat found as the child "SeatTable"; it becomes seat 1, and its local position
        /// anchors both the table grid and the pet grid.
        /// </summary>
        GameObject seatTable; 
        bool isStopTouch;
        public bool IsStopTouch {
           get {
               return isStopTouch;
           }
           set {
               // While a modal guide is pending and the current guide is MergePet or RetrivePet, a
               // request to stop touch is ignored and the flag is forced false, so the guided drag
               // still reaches touchDown.
               if (value && GuideMgr.Self.BeforeModalGuide)
               {
                   if (GuideMgr.Self.CurGuide == E_Guide.MergePet || GuideMgr.Self.CurGuide == E_Guide.RetrivePet) {
                       isStopTouch = false;
                       return;
                   }
               }
               isStopTouch = value;
           }
       }

        ParticleSystem _retriveEff;
        bool _isLoading = false;
        E_PetDragSt _petSt = E_PetDragSt.outDrag;
        public Animator retriveAnim;
        /// <summary>
        /// Set by checkHitTable while dragging over RetriveColl; at touch-up it decides whether the
        /// pet is sold instead of placed.
        /// </summary>
        bool _hitRetrive = false;
        /// <summary>
        /// Set by BUY_PET_SUCC and consumed by the next pet loaded in updatePetView, which plays
        /// the buy effect on it.
        /// </summary>
        bool isBuyPet = false;
        /// <summary>
        /// Blocks a second merge while one is in flight; it is cleared only when the merged pet
        /// finishes loading in updatePetView.
        /// </summary>
        bool isMergering = false;
        /// <summary>
        /// Table currently showing a tip, kept so its tip can be cleared when the pointer moves to
        /// another table or to RetriveColl.
        /// </summary>
        SeatTable _oldTable;
        RetriveColl _coll;
        /// <summary>
        /// Pet components keyed by seat number 1 to 9; a seat with no entry is empty in the view.
        /// </summary>
        private Dictionary<int,PetAI> petAiList = new Dictionary<int,PetAI>();
        /// <summary>
        /// Seat number to SeatTable, filled once by initPetSeatTable and used to show or hide each
        /// seat's level.
        /// </summary>
        Dictionary<int, SeatTable> _tables = new Dictionary<int, SeatTable>();
      
        protected override void Awake(){
            base.Awake ();
          
            // initComponent must run first, because initView clones the seatTable it finds.
            initComponent ();
            initEvent ();
            initView ();
        }

        void OnDisable(){
            // Removes each handler that initEvent registered.
            EventManager.removeAction ("BUY_PET_SUCC",BUY_PET_SUCC);
            EventManager.removeAction (EventID.FTOUCH_TOUCH_DOWN,touchDown);
            EventManager.removeAction (EventID.FTOUCH_TOUCH_DRAG,touchDrag);
            EventManager.removeAction (EventID.FTOUCH_TOUCH_UP,touchUp);
            EventManager.removeAction (E_Cmd.buyPet, buyPetCallFunc);
            EventManager.removeAction (E_Cmd.WAR_QUICK_BUY_PET_BTN, WAR_QUICK_BUY_PET_BTN);
            EventManager.removeAction ("UPDATE_PET_FIELD_VIEW", updatePetView);
        }

        public Dictionary<int,PetAI> getPetAiList(){
            return petAiList;
        }

        private void initComponent(){
            seatTable = transform.Find ("SeatTable").gameObject;
        }

        public void buyPetCallFunc(object obj){ 
            updatePetView();
        }

        public void WAR_QUICK_BUY_PET_BTN(object obj)
        {
            // Buys the pet type returned by getAllowMaxPet with a no-op callback; nothing here
            // refreshes the view directly.
            AppSettings.GameConfigPetSetting pet = PetModel.Self.getAllowMaxPet();
            PetModel.Self.buyPet("0", pet.Id, delegate {});
        }

        private void initEvent(){
            EventManager.addAction("BUY_PET_SUCC",BUY_PET_SUCC);
            EventManager.addAction (EventID.FTOUCH_TOUCH_DOWN,touchDown);
            EventManager.addAction (EventID.FTOUCH_TOUCH_DRAG,touchDrag);
            EventManager.addAction (EventID.FTOUCH_TOUCH_UP,touchUp);
            EventManager.addAction (E_Cmd.buyPet, buyPetCallFunc);
            EventManager.addAction ("UPDATE_PET_FIELD_VIEW",updatePetView);
            EventManager.addAction (E_Cmd.WAR_QUICK_BUY_PET_BTN, WAR_QUICK_BUY_PET_BTN);
        }

        private void BUY_PET_SUCC()
        {
            isBuyPet = true;
        }

        private void touchDrag(object obj){
            DragGesture dragGesture = obj as DragGesture;
            // Gestures at screen x of zero or less are ignored.
            if (dragGesture.Position.x <= 0) {
                return;
            }
            if (isTouch) {
                if (touchPet != null) {
                    Vector3 hitPos = getHitPos();
                    // The pet moves by the same amount as the ground point under the finger,
                    // lifted 0.3 on y. Example: start (1,0,2), touch-down ground (5,0,5), current
                    // ground (6,0,7) gives dd = (2,0.3,4).
                    Vector3 ddPos = hitPos - _hitGround;
                    Vector3 dd = new Vector3 (_touchPetPos.x + ddPos.x, _touchPetPos.y + ddPos.y + 0.3f, _touchPetPos.z + ddPos.z);

                    if (FrameWork.Singleton<GuideMgr>.Self.BeforeModalGuide && GuideMgr.Self.CurGuide == E_Guide.MergePet)
                    {
                        touchPet.transform.position = dd;
                    }
                    else
                    {
                        touchPet.transform.position = dd;
                    }

                    // Refreshes _hitRetrive and the table or RetriveColl tip for the current
                    // pointer position.
                    checkHitTable ();
                }
            }
            // "open2" plays once on entering RetriveColl and "close" once on leaving, so the
            // animation is not restarted on every drag event.
            if (_hitRetrive) {
                if (_petSt != E_PetDragSt.toDrag) {
                    retriveAnim.Play ("open2");
                    _petSt = E_PetDragSt.toDrag;
                }
            } else {
                if (_petSt == E_PetDragSt.toDrag) {
                    retriveAnim.Play ("close");
                }
                _petSt = E_PetDragSt.outDrag;
            }
        }

        private void touchDown(object obj){
            if (isStopTouch) {
                return;
            }

            // Returns the pet standing on the touched seat, or the table itself when the seat is
            // empty; only a PetAI hit starts a drag. It also records _hitGround as a side effect.
            GameObject hitGob = checkTouchHit ();
            if (hitGob != null && hitGob.GetComponent<PetAI>() != null) {    
                touchPet = hitGob;
                _touchPetPos = touchPet.transform.position;
                isTouch = true;
                
                PetAI petAI = touchPet.Get<PetAI>();
                if(petAI != null)petAI.isDrag = true;
            } else {
                touchPet = null;
                isTouch = false;
            }
        }

        private void touchUp(object obj){
            // Sent on every release, before any branch, so a merge tip never outlives the drag.
            EventManager.dispatchEvent (GameEvent.REMOVE_MERGE_TIP);
            if (touchPet != null) {
                
                PetAI petAI = touchPet.Get<PetAI>();
                if(petAI != null)petAI.isDrag = false;

                // Dropped over RetriveColl: the pet is sold, the drag state is cleared at once
                // without waiting for the async callback, and an effect is placed at a fixed world
                // position, destroyed after 2 s, with the animation closed after 1 s.
                if (_hitRetrive) { 
                    PetAI touchPetAI = touchPet.GetComponent<PetAI>();

                    PetModel.Self.salePet (touchPetAI.PetID, touchPetAI.Seat, delegate {
                        EventManager.dispatchEvent(GameEvent.GUIDE_CLOSE, E_Guide.RetrivePet);
                        updatePetView();
                    });

                    touchPet = null;
                    isTouch = false;

                    EventManager.dispatchEvent (EventEnum.sale_pet_tolish_animation, touchPetAI);

                    ResManager.Self.loadPrefab ("Art/effect/fx_wb/Fx_mrfz_city_huis", delegate(GameObject go) {
                        go.transform.SetParent (transform);
                        go.transform.position = new Vector3 (40.71f, 0, 9.75f);
                        go.transform.localScale = Vector3.one;
                        FrameWork.Timer.create (delegate {
                            if (go != null) {
                                Destroy (go);
                            }
                        }, 2.0f);
                        FrameWork.Timer.create (delegate {
                            retriveAnim.Play ("close");
                        }, 1.0f);
                    });
                    // Returns early so the seat and merge logic below cannot also act on a sold
                    // pet.
                    _hitRetrive = false;
                    return;
                }
            }
            _hitRetrive = false;
            // With isUpHit the first SeatTable in the hit array decides the target; when that seat
            // holds a pet, the pet's object comes back instead, which is why the "tag_pet" name is
            // checked below.
            GameObject hitGob = checkTouchHit (true);
            if (touchPet != null  && hitGob != null) {  
                if (hitGob.name == "SeatTable") {
                    // During the MergePet guide a drop onto a table snaps the pet back instead of
                    // moving it.
                    if (FrameWork.Singleton <GuideMgr>.Self.BeforeModalGuide  && GuideMgr.Self.CurGuide == E_Guide.MergePet)
                    {
                        PetAI touchPetAI = touchPet.GetComponent<PetAI>();
                        setPetSeat(touchPetAI.gameObject, touchPetAI.Seat);
                        return;
                    }
                    else
                    {
                        SeatTable seatTable = hitGob.GetComponent<SeatTable> ();
                        PetAI touchPetAI = touchPet.GetComponent<PetAI>();
                        // A drop onto the pet's own seat skips this and reaches the snap-back at
                        // the end.
                        if(seatTable.Seat != touchPetAI.Seat){
                            
                            PetModel.Self.moveSeat(touchPetAI.PetID, touchPetAI.Seat, seatTable.Seat);
                            updatePetView();
                            
                            // The moved pet's collider is re-enabled, and touchPet is cleared so
                            // the final snap-back does not undo the move.
                            SphereCollider _sphereCollider = touchPet.GetComponent<SphereCollider>();
                            _sphereCollider.enabled = true;
                            touchPet = null;
                            isTouch = false;
                        }
                    }
                } else if (!isMergering && hitGob.name == "tag_pet") {
                    PetAI petAI = hitGob.GetComponent<PetAI> ();
                    PetAI touchPetAI = touchPet.GetComponent<PetAI>();
                    
                    if(petAI.Seat != touchPetAI.Seat){
                        
                        int nextPetId = PetModel.Self.getNextMergerPetId(touchPetAI.PetID);
                        // Same PetID and a next level (not -1) means a merge; tweenPet clears
                        // touchPet, so the final snap-back leaves both pets where the tween put
                        // them.
                        if(petAI.PetID == touchPetAI.PetID && nextPetId != -1 ){
                            isMergering = true;

                            tweenPet(touchPetAI, petAI, nextPetId);

                        }else{
                            if (FrameWork.Singleton <GuideMgr>.Self.BeforeModalGuide  && GuideMgr.Self.CurGuide == E_Guide.MergePet)
                            {
                                updatePetView();
                                return;
                            }
                            else
                            {   
                                // Different pets swap seats; two identical pets with no next level
                                // fall through to the snap-back.
                                if(touchPetAI.PetID != petAI.PetID){
                                    PetModel.Self.swapSeat(touchPetAI.PetID, touchPetAI.Seat, petAI.PetID, petAI.Seat);
                                    updatePetView();

                                    touchPet = null;
                                    isTouch = false;
                                }
                            }
                        }
                    }
                }
            }

            // Any drop that did not clear touchPet returns the pet to its own seat.
            if (touchPet != null) {
                setPetSeat (touchPet, touchPet.GetComponent<PetAI> ().Seat);
                touchPet.GetComponent<SphereCollider> ().enabled = true;
                touchPet = null;
                isTouch = false;
            }
        }
        
        /// <summary>
        /// Casts a 1000-unit ray through the pointer and scans every hit. The last Ground hit sets
        /// _hitGround. For a SeatTable hit it returns the pet on that seat, or the table when the
        /// seat is empty; without isUpHit the last SeatTable in the array wins. It returns null
        /// when no SeatTable is hit.
        /// </summary>
        private GameObject checkTouchHit(bool isUpHit = false){
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit[] hit = Physics.RaycastAll (ray, 1000);
            GameObject tag = null;
            if (hit != null) {
                foreach (var hitOne in hit) {
                    if (hitOne.collider.tag == "Ground") {
                        _hitGround =  hitOne.point;
                    }
                    GameObject gob = hitOne.collider.gameObject;
                    if (hitOne.collider.name == "SeatTable") {
                        SeatTable table = hitOne.collider.gameObject.GetComponent<SeatTable>();
                        if (petAiList.ContainsKey (table.Seat)) {
                            tag = petAiList[table.Seat].gameObject;
                        } else {
                            tag = gob;
                        }
                        if (isUpHit) {
                            break;
                        }
                    } 
                }
            }
            return tag;
        }
    
        /// <summary>
        /// Returns the first Ground hit point under the pointer, or Vector3.zero when the ray hits
        /// no ground.
        /// </summary>
        private Vector3 getHitPos(){
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit[] hit = Physics.RaycastAll (ray, 1000);
            if (hit != null) {
                foreach (var hitOne in hit) {
                    if (hitOne.collider.tag == "Ground") {
                        return hitOne.point;
                    }
                }
            }
            return Vector3.zero;
        }
 
        private void initView(){
            initPetSeatTable ();
            updatePetView ();
        }

        private void updatePetView(){
            // Maps a seat number string to a pet id string, where an empty value marks an empty
            // seat.
            Dictionary<string,string> data =    PetModel.Self.getPetFormatData();
            foreach (KeyValuePair<string,string> one  in data) {
                string seat = one.Key;
                int intSeat = int.Parse(seat);
                // An empty seat yields pet_id 0, and petLv then stays 0 unless a setting exists
                // for id 0.
                int pet_id = (one.Value == string.Empty) ? 0 : int.Parse (one.Value);
                
                int petLv = 0;
                
                AppSettings.GameConfigPetSetting pbData = AppSettings.GameConfigPetSettings.Get(pet_id);
                if (pbData != null) {
                    petLv = pbData.pet_lvl;
                }
                
                // Seat emptied in the model: the pet object is hidden, destroyed and removed, and
                // the level badge is hidden.
                if (one.Value == string.Empty && petAiList.ContainsKey (int.Parse (seat))) {
                    petAiList [int.Parse (seat)].gameObject.SetActive (false);
                    GameObject oldGob = (petAiList [int.Parse (seat)]).gameObject;
                    UnityEngine.Object.Destroy (oldGob);
                    petAiList.Remove (int.Parse (seat));
                    
                    if (_tables.ContainsKey (intSeat)) {
                        _tables[intSeat].showLv(false);
                    }
                    continue;
                }
                
                // Seat now holds a different pet id: the old object is removed here so the load
                // below creates the new one.
                if (petAiList.ContainsKey (int.Parse (seat)) && one.Value != string.Empty && petAiList [int.Parse (seat)].PetID != pet_id) {
                    UnityEngine.Object.Destroy((petAiList [int.Parse (seat)]).gameObject);
                    petAiList.Remove (int.Parse (seat));
                    
                    if (_tables.ContainsKey (intSeat)) {
                        _tables[intSeat].showLv(false);
                    }
                }
                
                // Only seats that hold a pet in the model and have no object in the view are
                // loaded.
                if (one.Value == string.Empty || petAiList.ContainsKey (int.Parse (seat)) ) {
                    continue;
                }
                
                GameResManager.Self.loadPetFab (pet_id, delegate(GameObject gob) {
                    // Loading is asynchronous; if another refresh filled this seat meanwhile, the
                    // duplicate is destroyed.
                    if (petAiList.ContainsKey (intSeat)) {
                        UnityEngine.Object.Destroy (gob);
                        return;
                    }
                    gob.transform.parent = seatTable.transform.parent;
                    PetAI petAI = gob.GetComponent<PetAI> ();
                   
                    // A prefab without PetAI gets one, plus a kinematic Rigidbody and the "pet"
                    // layer.
                    if (petAI == null) {
                        petAI = gob.AddComponent<PetAI> ();
                        Rigidbody _rg = FrameWork.GoExtension.addCmpt<UnityEngine.Rigidbody> (gob);
                        gob.layer = LayerMask.NameToLayer("pet");
                        _rg.isKinematic = true;
                    }

                    // "tag_pet" is the name that touchUp matches for pet-on-pet drops.
                    petAI.name = "tag_pet";
                    petAI.Seat = intSeat;
                    petAI.PetID = pet_id;
                    petAiList.Add (intSeat, petAI);
                    if (_tables.ContainsKey (intSeat)) {
                        _tables [intSeat].setLv (petLv);
                    }
                    setPetSeat (gob, intSeat);
                    GameResManager.Self.createDragEffect ( gob );
                    // Only the first pet loaded after a purchase gets the buy effect, because the
                    // flag is cleared inside the effect callback.
                    if (isBuyPet) {
                        GameResManager.Self.getPetMakeEffect (delegate(GameObject eff) {
                            GameAudio.PetBuy();
                            isBuyPet = false;
                            eff.transform.parent = petAI.transform.parent;
                            eff.transform.localPosition = petAI.transform.localPosition;
                            eff.transform.localScale = Vector3.one;
                            eff.AddComponent<FightEffectComponent>();
                        });
                    }
                    // Merge pop: the pet starts at 0.8 scale and grows to 1.3 over 0.2 s. It
                    // shrinks to 1 over 0.1 s starting at 0.25 s, and returns to default status at
                    // 0.35 s.
                    if (isMergering) {
                        isMergering = false;
                        petAI.setMergerStatus ();
                        float moveTime = 0.2f;
                        float scaleTime = 0.1f;
                        float sleepTime = 0.05f;
                        gob.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
                        Vector3 scaleTrans = new Vector3(1.3f,1.3f,1.3f);
                        iTween.ScaleTo (gob, scaleTrans, moveTime);
                        playMergerEffect (gob.transform);
                        Timer.create (delegate {
                            iTween.ScaleTo(gob, Vector3.one, scaleTime);
                        }, moveTime + sleepTime, false, true);
                        Timer.create (delegate {
                            petAI.setDefaultStatus ();
                        }, moveTime + scaleTime + sleepTime, false, true);
                    }
                });
            }
        }

        /// <summary>
        /// Seats are 1-based; column = (seat-1)%3 steps x by -2.1 from the template and row =
        /// (seat-1)/3 steps z by +2.8. Example: seat 5 gives index 4, column 1, row 1, so x = x0 -
        /// 2.1 and z = z0 + 2.8, with y set to 0.
        /// </summary>
        public void setPetSeat(GameObject petGob, int seatIndex){
            seatIndex --;
            float xval = 2.1f;
            float zval = 2.8f;
            float x = seatTable.transform.localPosition.x - ((seatIndex % 3) * xval);
            float z = (seatIndex / 3) * zval + seatTable.transform.localPosition.z;
            petGob.transform.localPosition = new Vector3 (x, 0, z);
        }

        public void initPetSeatTable(){
            for(int i = 1; i <= 9; i ++){
                int index = i - 1;
                // Seat 1 reuses the template object, and seats 2 to 9 are clones placed with the
                // same formula as setPetSeat, so pets line up with their tables.
                GameObject one = (index == 0) ? seatTable : UnityEngine.Object.Instantiate(seatTable);
                one.setParent (seatTable.transform.parent, true);
                SeatTable _table = one.GetComponent<SeatTable>();
                if(_table == null){
                    _table = one.AddComponent<SeatTable>();
                }
                _table.name = "SeatTable";
                _table.Seat = i;
                _table.showLv(false);
                float xval = 2.1f;
                float zval = 2.8f;
            
                float x = seatTable.transform.localPosition.x - ((index % 3) * xval);
                float z = (index / 3) * zval + seatTable.transform.localPosition.z;
                one.transform.localPosition = new Vector3 (x, 0, z);
                // Dictionary.Add throws on a repeated key, so this method can only run once per
                // field.
                _tables.Add(i,_table);
            }
        }

        private void clearTip(){
            foreach (KeyValuePair<int, SeatTable> each in _tables){
                SeatTable _table = each.Value;
                _table.clearTip ();
            }
        }

        /// <summary>
        /// A RetriveColl hit takes priority: it clears the table tip, shows its own tip, sets
        /// _hitRetrive and stops. A SeatTable hit returns early if that table already shows its
        /// tip; otherwise it moves the tip to it from the old table and RetriveColl.
        /// </summary>
        private void checkHitTable(){
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit[] hit = Physics.RaycastAll (ray, 1000);

            if (hit != null) {
                foreach (var hitOne in hit) {
                    GameObject gob = hitOne.collider.gameObject;
                    if (hitOne.collider.name == "RetriveColl") {
                        RetriveColl coll = hitOne.collider.gameObject.GetComponent<RetriveColl> ();

                        if (_oldTable != null) {
                            _oldTable.clearTip ();
                        }
                        _oldTable = null;
                        coll.createTip ();
                        _coll = coll;
                        _hitRetrive = true;
                        break;
                    } else {
                        // Any hit that is not RetriveColl resets the flag, so it stays true only
                        // when RetriveColl is found.
                        _hitRetrive = false;
                    }
                    if (hitOne.collider.name == "SeatTable") {
                        SeatTable table = hitOne.collider.gameObject.GetComponent<SeatTable>();

                        if (_oldTable == table) {
                            return;
                        }
                        if (_oldTable != null) {
                            _oldTable.clearTip ();
                        }

                        if (_coll != null) {
                            _coll.clearTip ();
                        }
                        _oldTable = table;
                        table.createTip ();
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Places the dragged pet 0.6 behind and the target 0.6 ahead of the target's local
        /// position along z, moves both to the target's world position over 0.2 s with easeInCubic,
        /// then calls mergePet.
        /// </summary>
        void tweenPet(PetAI petAI, PetAI otherPetAI, int nextId)
        {
            float moveTime = 0.2f;
            Vector3 otherPos = otherPetAI.transform.localPosition;
            Vector3 otherPos2 = otherPetAI.transform.position;
            Vector3 selfPos = new Vector3(otherPos.x,otherPos.y,otherPos.z - 0.6f);
            Vector3 selfPos2 = new Vector3(otherPos.x,otherPos.y,otherPos.z + 0.6f);
            petAI.setMergerStatus();
            otherPetAI.setMergerStatus();
            petAI.transform.localPosition = (selfPos);
            otherPetAI.transform.localPosition = (selfPos2);
            petAI.transform.localEulerAngles = Vector3.zero;
            otherPetAI.transform.localEulerAngles = Vector3.zero;
            // Clearing the drag here keeps touchUp's final snap-back from pulling the dragged pet
            // back to its seat.
            touchPet = null;
            isTouch = false;

            Hashtable argss = new Hashtable ();
            argss.Add ("easeType", iTween.EaseType.easeInCubic);
            argss.Add ("time", moveTime);
            argss.Add ("position",otherPos2);
            
            iTween.MoveTo (petAI.gameObject, argss);
            iTween.MoveTo (otherPetAI.gameObject, argss);

            Timer.create (delegate {
                mergePet(petAI, otherPetAI, nextId);
            }, moveTime);
        }

        /// <summary>
        /// Sends the merge request by pet id. The first delegate shows the merge video when the
        /// next level's Id exceeds unlockPetId. The second delegate plays the unlock or merge
        /// sound, merges the seats in the model and closes the MergePet guide and merge tip.
        /// </summary>
        void mergePet(PetAI petAI, PetAI otherPetAI, int nextId){
            PetModel.Self.mergerPet (petAI.PetID + string.Empty, 
                                     delegate {
                AppSettings.GameConfigPetSetting pbData = AppSettings.GameConfigPetSettings.Get (nextId);
                if (pbData.Id > VideoModel.Self.Vo.unlockPetId) {
                    VideoCtrl.Self.showMergeVideo(pbData);
                }
            },
                                     delegate {
                if (PetModel.Self.IsUnLockNewPet) {
                    GameAudio.UnlockPet();
                } else {
                    GameAudio.PetMerger();
                }
                PetModel.Self.mergerSeat (petAI.PetID, petAI.Seat, otherPetAI.Seat);
                EventManager.dispatchEvent (GameEvent.GUIDE_CLOSE, E_Guide.MergePet);
                EventManager.dispatchEvent (GameEvent.REMOVE_MERGE_TIP);
            });

            touchPet = null;
            isTouch = false;
        }
    
        /// <summary>
        /// Places the merge effect under the pet's parent, 0.2 above the pet.
        /// </summary>
        void playMergerEffect(Transform t){
            GameResManager.Self.getPetMergerEffect (delegate(GameObject gob) {
                gob.transform.parent = t.parent; 
                gob.transform.localScale = Vector3.one;
                gob.transform.localPosition = t.localPosition + new Vector3(0,0.2f,0);
                FightEffectComponent com = gob.AddComponent<FightEffectComponent>();
                com.name = "fcom";
            });
        }
    
    }
    
}
