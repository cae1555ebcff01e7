/*
 * Loads prefabs, sprites, atlas sprites, audio clips and materials through KEngine loaders and
 * keeps the first loaded asset per path in dictionaries. A cache hit calls the callback at once,
 * inside the same call. A miss calls it later from the loader's callback or from a coroutine run
 * on KEngine's resource module. Prefabs are cached as inactive templates and each request gets a
 * fresh active clone. Remote images are fetched with a WWW coroutine run on KSGame and written
 * into an existing UI Image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using KSFramework;
using KEngine;
using KEngine.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Monster{

    public class ResManager : Singleton<ResManager>{
        // 第一次load的资源缓存起来
        private Dictionary<string, UnityEngine.Object> _prefabs;
        /// <summary>
        /// Keyed by the exact path string, so two spellings that differ only in case are cached
        /// separately. Only successful loads are stored.
        /// </summary>
        private Dictionary<string, AudioClip> _clips;
        private Dictionary<string, Material> _materials;
        /// <summary>
        /// Keyed by the lowercased sprite path, so paths that differ only in case share one
        /// texture.
        /// </summary>
        public Dictionary<string, Texture2D> imgPools;

        private ResManager()
        {
            _prefabs = new Dictionary<string, UnityEngine.Object>();
            _clips = new Dictionary<string, AudioClip>();
            _materials = new Dictionary<string, Material>();
            imgPools = new Dictionary<string, Texture2D>();
        }


        /// <summary>
        /// Returns at once. The image is updated later, when the download coroutine finishes.
        /// </summary>
        public void loadRemoteImage(Image img, string url){
            KSGame.Instance.StartCoroutine(loadRemote1(img, url));
        }
	
        // 同步加载
        public object loadSynchronize(string path){
            // Returns the loader object from LoadBundle, not the loaded asset.
            AbstractResourceLoader res = KResourceModule.LoadBundle(path);
            return res;
        }

        //加载prefab ---------------------------------------

        // 支持这种prefab里带脚本
        public void loadPrefab(string prefabPath, Action<GameObject> act){
            // The cache is filled only by the overload that takes a param (in its coroutine). The
            // single-callback path hands back the loaded object without storing it.
            if(_prefabs.ContainsKey(prefabPath)){
                UnityEngine.Object prefabObj = _prefabs[prefabPath];
                GameObject go = (GameObject)GameObject.Instantiate(prefabObj);
                go.SetActive(true);
                if(act != null){
                    act(go);
                }
            }else{
                // A miss loads the prefab asynchronously, so act runs on a later frame.
                KEngine.KResourceModule.Instance.StartCoroutine(loadPrefab1(prefabPath, act));
            }
        }

        public void loadPrefab(string prefabPath, Action<GameObject, object> act, object param){
            if(_prefabs.ContainsKey(prefabPath)){
                UnityEngine.Object prefabObj = _prefabs[prefabPath];
                GameObject go = (GameObject)GameObject.Instantiate(prefabObj);
                go.SetActive(true);
                if(act != null){
                    act(go, param);
                }
            }else{
                KEngine.KResourceModule.Instance.StartCoroutine(loadPrefab1(prefabPath, act, param));
            }
        }

        // 加载图集--------------------------------
        public void loadSprite(string spritePath, Action<Sprite> act){
            string lowerPath = spritePath.ToLower();
            if(imgPools.ContainsKey(lowerPath)){
                Texture2D img = imgPools[lowerPath];
                // A new Sprite covering the whole texture with a centred pivot is created on every
                // request. Only the texture is shared.
                Sprite sp = Sprite.Create( img, new Rect(0, 0, img.width, img.height), new Vector2(.5f, .5f) );
                act(sp);
            }else{
                KEngine.SpriteLoader.Load(spritePath, delegate(bool isOk, Texture2D img) { 
                    if(act != null) {
                        Sprite sp = Sprite.Create(img, new Rect(0, 0, img.width, img.height), new Vector2(.5f, .5f));
                        act(sp);
                        // The texture is cached only when act is non-null, and only after the
                        // callback has run.
                        imgPools[lowerPath] = img;
                    }
                });
            }
        }

        // 加载图集 -----------
        public void loadAtlas(string spritePath, Action<Sprite> act){

            // The atlas path is fixed, and spritePath is used as the sprite name inside that
            // atlas. The atlas itself is not kept in any cache here.
            string atlasPath = "Atlas/PetIcon.spriteatlas";
			KEngine.AtlasLoader.Load(atlasPath, delegate(bool isOk, UnityEngine.U2D.SpriteAtlas atlas) { 
                if(act != null) {
                    Sprite sp = atlas.GetSprite(spritePath);
                    act(sp);
                }
            });

        }

        public void loadAudio(string audioPath, Action<AudioClip> act){
            // A hit calls act immediately, with no loader round trip.
            if(_clips.ContainsKey(audioPath)){
                AudioClip ac = _clips[audioPath];
                act(ac);
                return;
            }
            KEngine.AudioLoader.Load(audioPath, delegate(bool isOk, AudioClip audio) { 
                if(act != null) {
                    // A failed load is logged and not cached, and act is not called.
                    if(audio == null) {
                        Debug.LogError("加载音频失败" + audioPath);
                        return;
                    }
                    act(audio);
                    // Two loads of the same path started before either finished can both arrive
                    // here. Dictionary.Add throws on a duplicate key, hence the check.
                    if(!_clips.ContainsKey(audioPath)) {
                        _clips.Add(audioPath, audio);
                    }
                }
            });
        }

        public void loadMaterial(string matPath, Action<Material> act){
            if(_materials.ContainsKey(matPath)) {
                act(_materials[matPath]);
                return;
            }
            KEngine.MaterialLoader.Load(matPath, delegate(bool isOk, Material mat) {
                if(act!=null) {
                    // The result is stored before act runs and overwrites any earlier entry for
                    // the same path.
                    _materials[matPath] = mat;
                    act(mat);
                }
            });
        }

        private IEnumerator loadPrefab1(string prefabPath, Action<GameObject> act){
            // ".prefab" is appended to the path. The callback fires only when isOk is true, and
            // passes the loaded object straight to act without cloning or caching it.
            var assetLoader = InstanceAssetLoader.Load(prefabPath + ".prefab", delegate(bool isOk, UnityEngine.Object resultObj) {
                if(isOk) {
                    GameObject prefabObj = resultObj as GameObject;
                    act(prefabObj);
                }
            });
            // Yielding each frame keeps the coroutine alive until the loader reports completion.
            while(!assetLoader.IsCompleted) {
                yield return null;
            }
        }

        private IEnumerator loadPrefab1(string prefabPath, Action<GameObject, object> act, object param){
            var assetLoader = InstanceAssetLoader.Load(prefabPath + ".prefab", delegate (bool isOk, UnityEngine.Object resultObj) {
                if(isOk) {
                    // The loaded object is deactivated and stored as the template. Clones inherit
                    // the inactive state, so each clone is activated explicitly before it is
                    // handed to act.
                    GameObject prefabObj = resultObj as GameObject;

                    (resultObj as GameObject).SetActive(false);
                    _prefabs[prefabPath] = resultObj;
                    GameObject go = (GameObject)GameObject.Instantiate(_prefabs[prefabPath]);
                    go.SetActive(true);
                    act(go, param);
                }
            });
            while(!assetLoader.IsCompleted) {
                yield return null;
            }
        }

         

        #region 下载图片相关
        private IEnumerator loadRemote1(Image img, string url){
            // An empty or null URL is logged and the coroutine ends without any request.
            if(string.IsNullOrEmpty(url)){
                Utils.logError("传入的远程url为空，检查传入url", url);
                yield break;
            }
            WWW www = new WWW(url);
            // Yielding the WWW object suspends the coroutine until the download finishes.
            yield return www;
            if(www.error != null) {
                Debug.LogError(url + " error, " + www.error);
                yield break;
            }
            // The sprite is replaced only when the Image already has one. Its pivot is bottom-left
            // (0,0), unlike the centred pivot used by loadSprite.
            if(www.texture != null && img != null && img.sprite != null) {
                img.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
            }
        }
        #endregion
    }
}
