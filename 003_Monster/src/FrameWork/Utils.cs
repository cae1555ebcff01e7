/*
 * Static helpers for a Unity game: they parse delimited config strings into numbers and vectors,
 * join collections back into text, format and measure times, make weighted random rolls, do 2D
 * polygon and polyline geometry, and take screenshots. They also adjust particles and materials,
 * build QR textures and pack an integer into a 40-byte checked record. The only shared state is
 * the constants and the static encryptIndies table. The parsers are layered: each array parser
 * calls its single-value parser on every piece, and the vector parsers build on toFloatArr.
 * Several time helpers build on getDateTime and getNowSeconds, which both count from the Unix
 * epoch in local time. encryptNum and decryptNum must be used as a pair over the same constants,
 * with createResultIndies, getValidIndex and checkIndex choosing and skipping the bytes that hold
 * the number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Security.Cryptography;
using System.Text;
using Object = UnityEngine.Object;
using System;
using System.Text.RegularExpressions;
using ZXing;
using ZXing.QrCode;
using Monster;

namespace FrameWork
{
    public class Utils
    {
        /// <summary>
        /// Shared tolerance: judgeFloatZero treats |v| &lt;= PRECISION as zero, while equalFloat
        /// needs a difference strictly below it, so a gap of exactly 0.00001 counts as zero in the
        /// first but not as equal in the second.
        /// </summary>
        public const float PRECISION = 0.00001f;

        //加密数-1,实际要加密的字符串为40个，还有一个保存结果的
        public const int PWD_ENCRYPT_NUM = 40;
        //下标随机中相隔的距离
        public const int BASE_NUM = 911;
        //包括保存结果的4个下标
        public static int[] encryptIndies = new int[] { 3, 17, 23, 31 };

        public static bool judgeFloatZero(float value)
        {
            if (Math.Abs(value) <= PRECISION)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Encodes the text with the platform default encoding and decodes those bytes as UTF-8;
        /// when the default encoding is itself UTF-8 the string comes back unchanged, otherwise
        /// characters outside their shared range can change.
        /// </summary>
        public static string conver2Utf8(string source)
        {
            byte[] bytes = Encoding.Default.GetBytes(source);
            return Encoding.UTF8.GetString(bytes);
        }

        public static bool isPtrEmpty(System.IntPtr ptr)
        {
            return ptr == System.IntPtr.Zero;
        }

        /// <summary>
        /// Keeps the text after the last '/', so "ui/icons/sword.png" gives "sword.png"; a path
        /// without '/' comes back whole, one ending in '/' gives an empty string, and backslashes
        /// are not separators.
        /// </summary>
        public static string getNameByPath(string path)
        {
            string[] arr = path.Split('/');
            return arr[arr.Length - 1];
        }

        /// <summary>
        /// The hotspot passed to Cursor.SetCursor is the texture centre, e.g. (16, 16) for a 32x32
        /// texture.
        /// </summary>
        public static void setCursor(Texture2D texture, Vector2 hotspot,  CursorMode cursorMode)
        {
            var arrow_x = texture.width / 2.0f;
            var arrow_y = texture.height / 2.0f;
            Cursor.SetCursor(texture , new Vector2(arrow_x, arrow_y),cursorMode);
        }

        /// <summary>
        /// Null or empty gives 0; anything else goes through float.Parse, which throws
        /// FormatException on unreadable text and reads the decimal separator of the current
        /// culture.
        /// </summary>
        public static float toFloat(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0f;
            }

            return float.Parse(value);
        }


        public static string md5(string word)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] retval = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(word));
            string str = string.Empty;
            foreach (byte tempStr in retval)
            {
                str += tempStr.ToString("x2");
            }
            return str;
        }

        /// <summary>
        /// Each piece goes through toFloat, so empty pieces become 0: "1,,2.5" yields [1, 0, 2.5].
        /// Null or empty input yields null rather than an empty array, so callers must null-check.
        /// </summary>
        public static float[] toFloatArr(string value, char split = ',')
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            string[] arr = value.Split(split);

            if (arr.Length < 1)
            {
                return null;
            }

            int len = arr.Length;

            var retval = new float[len];
            for (int i = 0; i < len; i++)
            {
                retval[i] = toFloat(arr[i]);
            }

            return retval;
        }

        /// <summary>
        /// Same contract as toFloat: empty gives 0, and malformed or out-of-range text makes
        /// int.Parse throw.
        /// </summary>
        public static int toInt(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return int.Parse(value);
        }

        /// <summary>
        /// Mirror of toFloatArr for int: "3,,7" gives [3, 0, 7], and a single bad piece makes the
        /// whole call throw.
        /// </summary>
        public static int[] toIntArr(string value, char split = ',')
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            string[] arr = value.Split(split);

            if (arr.Length < 1)
            {
                return null;
            }

            int len = arr.Length;

            int[] retval = new int[len];
            for (int i = 0; i < len; i++)
            {
                retval[i] = toInt(arr[i]);
            }

            return retval;
        }

        /// <summary>
        /// short.Parse throws OverflowException outside -32768..32767, e.g. for "40000".
        /// </summary>
        public static short toShort(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return short.Parse(value);
        }

        public static short[] toShortArr(string value, char split = ',')
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            string[] arr = value.Split(split);

            if (arr.Length < 1)
            {
                return null;
            }

            int len = arr.Length;

            short[] retval = new short[len];
            for (int i = 0; i < len; i++)
            {
                retval[i] = toShort(arr[i]);
            }

            return retval;
        }

        public static long toLong(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return long.Parse(value);
        }

        public static long[] toLongArr(string value, char split = ',')
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            string[] arr = value.Split(split);

            if (arr.Length < 1)
            {
                return null;
            }

            int len = arr.Length;

            long[] retval = new long[len];
            for (int i = 0; i < len; i++)
            {
                retval[i] = toLong(arr[i]);
            }

            return retval;
        }

        /// <summary>
        /// Consumes the floats three at a time and drops any leftover: "1,2,3,4,5,6,7" gives
        /// (1,2,3) and (4,5,6). When fewer than three numbers parse, the result is a one-element
        /// array holding Vector3.zero, not null; only empty input gives null.
        /// </summary>
        public static Vector3[] toVector3Arr(string value, char split = ',')
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            Vector3[] vecArr = new Vector3[1];
            float[] arr = toFloatArr(value, split);

            if (arr != null)
            {
                int size = arr.Length / 3;

                if (size > 0)
                {
                    vecArr = new Vector3[size];
                    int index = 0;
                    for (int i = 0; i < size; i++)
                    {
                        vecArr[i] = new Vector3(arr[index], arr[index + 1], arr[index + 2]);
                        index += 3;
                    }
                }
            }
            return vecArr;
        }

        /// <summary>
        /// Pairs the floats two at a time and drops an odd last one: "1,2,3" gives one vector
        /// (1,2); a single number gives a one-element array holding Vector2.zero.
        /// </summary>
        public static Vector2[] toVector2Arr(string value, char split = ',')
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            Vector2[] vecArr = new Vector2[1];
            float[] arr = toFloatArr(value, split);
            if (arr != null)
            {
                int size = arr.Length / 2;
                if (size > 0)
                {
                    vecArr = new Vector2[size];
                    int index = 0;
                    for (int i = 0; i < size; i++)
                    {
                        vecArr[i] = new Vector2(arr[index], arr[index + 1]);
                        index += 2;
                    }
                }
            }
            return vecArr;
        }

        /// <summary>
        /// Three numbers map to x, y, z; two are placed on the ground plane as (a, 0, b), so "4,9"
        /// gives (4, 0, 9). Any other count returns Vector3.zero.
        /// </summary>
        public static Vector3 toVector3(string value, char split = ',')
        {
            Vector3 retval = Vector3.zero;

            if (string.IsNullOrEmpty(value))
            {
                return retval;
            }

            float[] arr = toFloatArr(value, split);
            if (arr != null)
            {
                if (arr.Length == 3)
                {
                    retval = new Vector3(arr[0], arr[1], arr[2]);
                }
                else if (arr.Length == 2)
                {
                    retval = new Vector3(arr[0], 0, arr[1]);
                }
            }

            return retval;
        }

        /// <summary>
        /// Takes the first two numbers when there are at least two, so "1,2,3" gives (1, 2); fewer
        /// than two gives Vector2.zero.
        /// </summary>
        public static Vector2 toVector2(string value, char split = ',')
        {
            Vector2 retval = Vector2.zero;

            if (string.IsNullOrEmpty(value))
            {
                return retval;
            }

            float[] arr = toFloatArr(value, split);
            if (arr != null)
            {
                if (arr.Length >= 2)
                {
                    retval = new Vector2(arr[0], arr[1]);
                }
                else if (arr.Length == 3)
                {
                    return Vector2.zero;
                }
            }

            return retval;
        }

        /// <summary>
        /// Pieces are not trimmed and empty pieces are kept: "a, b," gives ["a", " b", ""].
        /// </summary>
        public static string[] toArray(string value, char split = ',')
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            string[] arr = value.Split(split);

            return arr;
        }

        /// <summary>
        /// Joins each argument's ToString plus two spaces, a trailing pair included, into one
        /// Debug.LogError call; an empty or null argument list logs nothing, and a null element
        /// throws when ToString is called on it.
        /// </summary>
        public static void logError(params object[] parmList)
        {
            if (parmList != null && parmList.Length > 0)
            {
                string str = string.Empty;
                for (int i = 0; i < parmList.Length; i++)
                {
                    str += parmList[i].ToString() + "  ";
                }
                Debug.LogError(str);
            }
        }

        /// <summary>
        /// Prepends each parent's name until the root, e.g. Canvas &gt; Panel &gt; Button gives
        /// "Canvas/Panel/Button"; null gives an empty string. Reassigning o only moves the local
        /// reference.
        /// </summary>
        public static string getObjPath(Transform o)
        {
            string retval = string.Empty;
            if (o != null)
            {
                retval = o.name;
                while (o.parent != null)
                {
                    o = o.parent;
                    retval = o.name + "/" + retval;
                }
            }
            return retval;
        }

        /// <summary>
        /// Items join through string concatenation, so each goes through ToString and null items
        /// become empty text; [1, 2, 3] gives "1,2,3", and null or empty gives "". Each step copies
        /// the text built so far, so cost grows quadratically with length.
        /// </summary>
        public static string listToStr<T>(List<T> list, string split = ",")
        {
            string retval = string.Empty;
            if (list == null || list.Count == 0)
            {
                return retval;
            }
            int length = list.Count;
            for (int i = 0; i < length; i++)
            {
                if (i == length - 1)
                {
                    retval += list[i];
                }
                else
                {
                    retval = retval + list[i] + split;
                }
            }
            return retval;
        }

        /// <summary>
        /// Same joining rule as listToStr, for arrays.
        /// </summary>
        public static string arrToStr<T>(T[] arr, string split = ",")
        {
            string retval = string.Empty;
            if (arr == null || arr.Length == 0)
            {
                return retval;
            }
            int length = arr.Length;
            for (int i = 0; i < length; i++)
            {
                if (i == length - 1)
                {
                    retval += arr[i];
                }
                else
                {
                    retval = retval + arr[i] + split;
                }
            }
            return retval;
        }

        /// <summary>
        /// Writes x, y, z rounded to two decimals through formatFloat, e.g. (1.234, 5, 6.789) gives
        /// "1.23,5,6.79"; trailing zeros are not padded.
        /// </summary>
        public static string vec2Arr(Vector3 vec, string split = ",")
        {
            string retval = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                if (i == 2)
                {
                    retval += Utils.formatFloat(vec[i], 2);
                }
                else
                {
                    retval = retval + Utils.formatFloat(vec[i], 2) + split;
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns a new array one longer than the input and leaves the original untouched, so
        /// callers must keep the return value; a null array yields a one-element array. Appending n
        /// items this way copies O(n²) elements.
        /// </summary>
        public static T[] add<T>(T[] array, T o)
        {
            if (array == null)
            {
                array = new T[1];
                array[0] = o;
                return array;
            }
            T[] tmp = new T[array.Length + 1];
            System.Array.Copy(array, 0, tmp, 0, array.Length);
            tmp[tmp.Length - 1] = o;
            return tmp;
        }

        /// <summary>
        /// GetPixels needs a readable source texture; the pixels go into a new RGBA32 texture
        /// without mipmaps, uploaded with Apply(false). With clearAlpha the RGB is kept but every
        /// alpha becomes 0.02.
        /// </summary>
        public static Texture2D copyTexture(Texture2D baseTex, bool clearAlpha = false)
        {
            int width = baseTex.width;
            int height = baseTex.height;
            Texture2D newTex = new Texture2D(width, height, TextureFormat.RGBA32, false);
            Color[] basePix = baseTex.GetPixels();
            int length = basePix.Length;
            Color[] newPix = new Color[length];
            for (int i = 0; i < length; i++)
            {
                newPix[i] = basePix[i];
                if (clearAlpha)
                {
                    newPix[i].a = 0.02f;
                }
            }
            newTex.SetPixels(newPix);
            newTex.Apply(false);
            return newTex;
        }

        public static bool existItem<T>(T[] arr)
        {
            return arr != null && arr.Length > 0;
        }

        /// <summary>
        /// Same path building as getObjPath but starting from a GameObject; here a null argument
        /// throws on parent.name.
        /// </summary>
        public static string getFullPath(GameObject o)
        {
            GameObject parent = o;
            string fullPath = parent.name;
            while (parent.transform.parent != null)
            {
                parent = parent.transform.parent.gameObject;
                fullPath = parent.name + "/" + fullPath;
            }
            return fullPath;
        }

        public static Vector3 worldPos2UI(Vector3 worldPos, Camera main, Camera uiCamera)
        {
            //把3D空间中的目标的位置转换到屏幕空间（像素坐标）
            //主相机看 获得物体在屏幕上的位置
            Vector3 screenPos = main.WorldToScreenPoint(worldPos);
            //让界面中心和 3D物体的 屏幕位置 重叠
            screenPos.z = 0;
            //把屏幕空间（像素坐标）转换到NGUI摄像机空间
            //将屏幕位置转换为UI摄像机下的世界坐标
            //把x,y,z坐标转换从一个坐标系转换到另一个坐标系
            //NGUI摄像机看 获得UI界面上的位置
            Vector3 resultPos = uiCamera.ScreenToWorldPoint(screenPos);
            return resultPos;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so indexes 0..61 cover all 62
        /// characters evenly; it draws from Unity's shared Random state. A length of 0 gives an
        /// empty string.
        /// </summary>
        public static string createRandStr(int length)
        {
            string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            char[] buffer = new char[length];
            for (int i = 0; i < length; i++)
            {
                int rand = UnityEngine.Random.Range(0, chars.Length);
                buffer[i] = chars[rand];
            }
            return new string(buffer);
        }

        //判断数字+字母+汉字
        public static bool judageNumAlphaic(string input)
        {
            // Besides letters and digits the pattern accepts underscore and the CJK range
            // U+4E00..U+9FA5; the + quantifier makes an empty string fail, and null input makes
            // IsMatch throw.
            string pattern = @"^[A-Za-z0-9\u4e00-\u9fa5_]+$";
            Regex reg = new Regex(pattern);
            return reg.IsMatch(input);
        }

        /// <summary>
        /// Clips are matched by clip name, not by Animator state name. With no name the first
        /// clip's length is returned, so the controller must have a clip; a name that matches
        /// nothing, or a null Animator, gives 0.
        /// </summary>
        public static float getAnimLen(Animator anim, string animName = null)
        {
            float retval = 0f;
            if (anim == null)
            {
                return retval;
            }
            RuntimeAnimatorController ctl = anim.runtimeAnimatorController;
            if (animName == null)
            {
                retval = ctl.animationClips[0].length;
            }
            else
            {
                for (int i = 0; i < ctl.animationClips.Length; i++)
                {
                    if (ctl.animationClips[i].name == animName)
                    {
                        retval = ctl.animationClips[i].length;
                        break;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Spawns a throwaway object at pos, plays the clip on the AudioSource from addCmpt, and
        /// schedules destruction after clip.length seconds, i.e. when playback at normal pitch
        /// ends. The caller can adjust the returned object until then.
        /// </summary>
        public static GameObject playClipAt(AudioClip clip, Vector3 pos)
        {
            GameObject temp = new GameObject("tempAudio");
            temp.transform.position = pos;
            AudioSource aSource = temp.addCmpt<AudioSource>();
            aSource.clip = clip;
            aSource.Play();
            Object.Destroy(temp, clip.length);
            return temp;
        }

        //图片资源为灰色
        public static void grayMaterial(GameObject o, bool isGray)
        {
            // Shader.Find returns null when the named shader isn't included in the build. Reading
            // item.material gives each renderer its own material instance, so only these renderers
            // change, not the shared asset.
            Shader graySha;
            if (isGray)
            {
                graySha = Shader.Find("Unlit/Transparent Colored(Gray)");
            }
            else
            {
                graySha = Shader.Find("Unlit/Transparent Cutout");
            }

            SkinnedMeshRenderer[] sactels = o.GetChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer item in sactels)
            {
                Material mat = item.material;
                if (mat != null)
                {
                    mat.shader = graySha;
                }
            }
        }

        public static void graySprite(UnityEngine.UI.Image img)
        {
            // Color.gray is (0.5, 0.5, 0.5, 1), which halves the sprite's RGB through the tint;
            // nothing here restores the earlier colour.
            img.color = Color.gray;
        }

        /// <summary>
        ///     获取粒子生命周期
        /// </summary>
        /// <param name="obj">粒子对象</param>
        /// <returns>粒子生命周期</returns>
        public static float getParicleLife(GameObject obj)
        {
            // Returns the largest duration + startLifetime + startDelay over the ParticleSystems
            // under obj, reading only the constant part of each curve: duration 2, lifetime 1.5,
            // delay 0.5 gives 4. Null gives 0, while an object without any ParticleSystem keeps
            // the -1 start value.
            float life = -1f;
            if (obj != null)
            {
                // This overload skips inactive children, unlike changeParticleColor, which passes
                // true.
                ParticleSystem[] allParicles = obj.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem pc in allParicles)
                {
                    var besic = pc.main;
                    if (besic.startLifetime.constant + besic.startDelay.constant + besic.duration > life)
                    {
                        life = besic.duration + besic.startLifetime.constant + besic.startDelay.constant;
                    }
                }
            }
            else
            {
                life = 0;
            }
            return life;
        }
        public static void changeParticleColor(GameObject obj, Color color)
        {
            if (obj != null)
            {
                // Each system keeps its own start alpha; color is a by-value copy, so overwriting
                // color.a per system doesn't reach the caller.
                ParticleSystem[] childEffectList = obj.GetComponentsInChildren<ParticleSystem>(true);
                foreach (ParticleSystem c in childEffectList)
                {
                    // main is a module handle, so assigning startColor through it writes straight
                    // into the particle system without a write-back.
                    var main = c.main;

                    //使用a分量设置，因为已经限定是RGBA模式
                    color.a = main.startColor.color.a;
                    main.startColor = color;
                }
            }
        }

        public static string getPrefabPath(Object o)
        {
            return string.Empty;
        }

        /// <summary>
        /// Uses the full screen size and Camera.main when c is null, then hands off to
        /// captureCamera, which also saves the file under sceneName.
        /// </summary>
        public static void captureScreenshot(Camera c, string sceneName)
        {
            var rect = new Rect(0, 0, Screen.width, Screen.height);

            var camera = c == null ? Camera.main : c;
            captureCamera(camera, rect, sceneName);
        }

        /// <summary>
        /// 截图
        /// </summary>
        /// <param name="camera">相机</param>
        /// <param name="rect">范围</param>
        /// <param name="sceneName">同时保存为文件的文件名,传入null则不保存,保存到应用程序的dataPath下</param>
        /// <returns></returns>
        public static Texture2D captureCamera(Camera camera, Rect rect, string sceneName = null)
        {
            // Order matters: render into an offscreen RenderTexture, make it active so ReadPixels
            // copies from it rather than the screen, then clear targetTexture and active so the
            // camera and game view draw normally again. The RenderTexture has a 0-bit depth
            // buffer.
            var render = new RenderTexture((int)rect.width, (int)rect.height, 0);
            camera.targetTexture = render;
            camera.Render();
            RenderTexture.active = render;

            var screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
            // rect's x and y are the lower-left read origin inside the RenderTexture, which is
            // sized to rect's width and height.
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();

            //恢复相机的RenderTexture
            camera.targetTexture = null;

            //恢复RenderTexture.active使其指向main framebuffer，game窗口中显示的画面就是main framebuffer
            RenderTexture.active = null;

            // Object.Destroy isn't allowed outside play mode, so in the editor the RenderTexture
            // is not released here.
            if (Application.isPlaying)
            {
                UnityEngine.Object.Destroy(render);
            }
            if (sceneName != null)
            {
                //最后将这些纹理数据成一个png图片文件
                byte[] bytes = screenShot.EncodeToPNG();
                // Application.dataPath is the project's Assets folder in the editor; the
                // Resources/Scene/Pngs folder must exist or File.WriteAllBytes throws, and a file
                // with the same name is overwritten.
                string filename = Application.dataPath + "/Resources/Scene/Pngs/" + sceneName + ".png";
                System.IO.File.WriteAllBytes(filename, bytes);
                Debug.Log(string.Format("截屏了一张照片: {0}", filename));
            }
            return screenShot;
        }

        //获取进度条长度
        public static int getProgressLength(int startW, int maxW, float rate)
        {
            // Rates above 1 are clamped, negatives are not. Example: startW 10, maxW 110, rate 0.5
            // gives (int)(100 * 0.5) + 10 = 60; rate 1.5 gives 110.
            rate = rate >= 1 ? 1 : rate;
            return ((int)((maxW - startW) * rate) + startW);
        }


        public static void copyText(string text)
        {
            UniClipboard.SetText(text);
        }

        //拷贝贴图
        public static Texture2D copyTextureBlackToTarget(Texture2D maskTexture, Texture2D targetTexture)
        {
            // Starts from an RGBA32 copy of the mask and, wherever the mask's alpha exceeds 0.1,
            // takes the target's pixel at the same coordinates; elsewhere the mask colour stays.
            // Both textures must be readable for GetPixel.
            int width = maskTexture.width;
            int height = maskTexture.height;

            Texture2D retvalTex = copyTexture(maskTexture);
            for (int i = width; i >= 0; i--)
            {
                for (int j = height; j >= 0; j--)
                {
                    Color maskCol = maskTexture.GetPixel(i, j);
                    if (maskCol.a > 0.1f)
                    {
                        Color targetCol = targetTexture.GetPixel(i, j);
                        retvalTex.SetPixel(i, j,targetCol);
                    }
                }
            }
            // One Apply after the loop uploads all SetPixel changes together.
            retvalTex.Apply();
            return retvalTex;
        }

        public static bool calSuccess(float rate, float baseRate = 100)
        {
            // rate is a percentage: 0 or less always fails, 100 or more always succeeds, and in
            // between a uniform roll in [0, 100] decides, so rate 30 succeeds about 30% of the
            // time.
            if (rate <= 0)
            {
                return false;
            }
            if (rate >= 100)
            {
                return true;
            }
            float tempRate = UnityEngine.Random.Range(0f, 100f);
            return rate > tempRate;
        }

        public static int getSuccessIndex(int[] probabilities)
        {
            // Weighted pick: sums the weights, rolls an integer in 1..total and returns the first
            // index whose running sum reaches the roll; [10, 30, 60] with roll 35 gives running
            // sums 10, 40, so index 1. All-zero weights roll 1, no sum reaches it and the last
            // index is returned; an empty array gives -1.
            int total = 0;
            for (int i = 0; i < probabilities.Length; i++)
            {
                total += probabilities[i];
            }
            int result = UnityEngine.Random.Range(1, total + 1);
            total = 0;
            for (int i = 0; i < probabilities.Length; i++)
            {
                total = total + probabilities[i];
                if (result <= total)
                {
                    return i;
                }

            }
            return probabilities.Length - 1;
        }

        public static int getSuccessRand(int total, params int[] list)
        {
            // The caller supplies the total, so weights summing to less leave a "nothing" band:
            // total 100 with weights 20, 30 gives 0 for rolls 1..20, 1 for 21..50 and -1 for
            // 51..100.
            int seed = UnityEngine.Random.Range(1, total + 1);

            total = 0;
            for (int i = 0; i < list.Length; i++)
            {
                total += list[i];
                if (seed <= total)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The int Random.Range excludes max, so getRandArea(1, 4) gives 1, 2 or 3; min &gt;= max
        /// returns min without a roll.
        /// </summary>
        public static int getRandArea(int min, int max)
        {
            if (min >= max)
            {
                return min;
            }
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// The float Random.Range includes both ends.
        /// </summary>
        public static float getRandArea(float min, float max)
        {
            if (min >= max)
            {
                return min;
            }
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// format f
        /// </summary>
        /// <param name="num"></param>
        /// <param name="digit">kept digit</param>
        /// <returns></returns>
        public static string formatFloat(float num, int digit = 2)
        {
            // Math.Round rounds half to even by default, and ToString follows the current culture,
            // so the separator may be a comma; trailing zeros vanish, e.g. 3.10 gives "3.1".
            double format = System.Math.Round(num, digit);
            return format.ToString();
        }

        public static int[] arrRemoveAtIndex(int[] array, int index)
        {
            // Returns a new array without that element and leaves the input alone; an index
            // outside 0..Length-1 throws ArgumentOutOfRangeException.
            var list = new List<int>(array);
            list.RemoveAt(index);
            return list.ToArray();
        }

        //将总的计算方式改成组合比例计算
        public static List<int> rerangeRate(int[] origin, int total, float up, int upIndex)
        {
            // Splits origin into an up group (indexes below upIndex), a base group (the rest) and
            // a remainder of total not covered by origin. The base group grows by up * total, the
            // space left is shared between up group and remainder in their old ratio, and each
            // entry scales within its group. Results are multiplied by 1000 and truncated, with
            // the remainder appended as one extra last entry.
            var list = new List<int>(origin);

            // A total of 0 means the sum of origin, which makes the remainder 0.
            if (total == 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    total += list[i];
                }
            }

            float initUpBaseRate = 0f;
            float initBaseRate = 0f;
            float initRemainRate = 0f;

            float targetUpBaseRate = 0f;
            float targetBaseRate = 0f;
            float targetRemainRate = 0f;

            for (int i = 0; i < list.Count; i++)
            {
                if (i < upIndex)
                {
                    targetUpBaseRate += list[i];
                }
                else
                {
                    targetBaseRate += list[i];
                }
            }

            if (targetUpBaseRate + targetBaseRate < total)
            {
                targetRemainRate = total - targetUpBaseRate - targetBaseRate;
            }

            initUpBaseRate = targetUpBaseRate;
            initBaseRate = targetBaseRate;
            initRemainRate = targetRemainRate;

            // Example: origin [20, 30, 50], total 100, up 0.1, upIndex 1: up group 20, base 80,
            // remainder 0; base grows to 90 and the 10 left all goes to the up group, so entries
            // become 10, 33.75, 56.25 and the result is [10000, 33750, 56250, 0].
            targetBaseRate = targetBaseRate + up * total;
            // When the boosted base group fills the whole total, the up group and the remainder
            // both drop to zero.
            if (targetBaseRate >= total)
            {
                targetUpBaseRate = 0f;
                targetRemainRate = 0f;
            }
            else
            {
                float remainT = total - targetBaseRate;
                targetUpBaseRate = remainT * (targetUpBaseRate / (targetUpBaseRate + targetRemainRate));
                targetRemainRate = remainT - targetUpBaseRate;
            }


            List<float> targetPs = new List<float>();
            for (int i = 0; i < list.Count; i++)
            {
                if (i < upIndex)
                {
                    float targetIndex = ((float)list[i] / initUpBaseRate) * targetUpBaseRate;
                    targetPs.Add(targetIndex);
                }
                else
                {
                    float targetIndex = ((float)list[i] / initBaseRate) * targetBaseRate;
                    targetPs.Add(targetIndex);
                }
            }
            List<int> retval = new List<int>();
            for (int i = 0; i < targetPs.Count; i++)
            {
                retval.Add((int)(targetPs[i] * 1000));
            }
            retval.Add((int)(targetRemainRate * 1000));
            return retval;
        }

        public static bool equalFloat(float num1, float num2)
        {
            float diff = num1 - num2;
            if (diff < 0)
            {
                diff = -diff;
            }
            return diff < PRECISION;
        }

        public static DateTime getDateTime(long ms)
        {
            // ms counts from the Unix epoch; the epoch DateTime has Unspecified kind, which
            // ToLocalTime treats as UTC, so the result is that instant in local wall-clock time.
            var startTime = new DateTime(1970, 1, 1).ToLocalTime();
            var s = startTime.AddMilliseconds(ms);
            return s;
        }

        public static int timeStampGetWeek(long ms)
        {
            var date = getDateTime(ms);
            int weekTime = 1;
            // DayOfWeek numbers Sunday 0, so it is remapped to 7, giving Monday 1 through Sunday 7
            // in local time.
            weekTime = System.Convert.ToInt32(date.DayOfWeek);

            if (weekTime == 0)
            {
                weekTime = 7;
            }

            return weekTime;
        }

        //获取今天截到当前的时间
        // 00:00:01
        public static long getDayTimeSecond(string time = "23:59:59")
        {
            // Parses "HH:mm:ss" into seconds since midnight: "01:02:03" gives 3723 and the default
            // gives 86399. Fewer than three parts throws IndexOutOfRangeException, and non-numeric
            // parts throw from int.Parse.
            string[] strTimeArr = time.Split(':');
            long hour = int.Parse(strTimeArr[0]);
            long min = int.Parse(strTimeArr[1]);
            long second = int.Parse(strTimeArr[2]);

            return (hour * 60 * 60 + min * 60 + second);
        }

        // ms时间戳格式化
        public static string formatTime(long ms)
        {
            // DateTime.ToString() follows the current culture, so the layout varies by device
            // locale.
            var time = getDateTime(ms).ToString();
            return time;
        }

        public static string makeTodayKey(string prefix)
        {
            // With an integral server time in seconds, dividing by 24 * 60 * 60 gives a whole-day
            // count, so the key stays fixed within one 86400-second span and changes at each
            // boundary.
            var now = GameContext.getServerTime();
            var per = now / 24 / 60 / 60;
            return prefix + per;
        }

        //传入下次点击时间和cd 
        //返回字符结果格式(mm:ss)
        public static string countdownTime(long lastTime, int cdTime)
        {
            // lastTime must be on getNowSeconds' seconds scale. Example: lastTime 30 seconds ago
            // with cdTime 100 leaves 70, printed "01:10"; once the elapsed time reaches cdTime the
            // result is "00:00". Minutes aren't capped at 59.
            int dur = (int)(getNowSeconds() - lastTime);
            if (dur >= cdTime)
            {
                return "00:00";
            }
            else
            {
                dur = cdTime - dur;
                int min = dur / 60;
                int sec = dur % 60;
                string retval = string.Format("{0:00}:{1:00}", min, sec);
                return retval;
            }
        }

        //格式转换小时分离
        public static string formatHourMin(long remainTime)
        {
            // remainTime is in seconds: 3725 gives "01:02:05"; hours don't wrap at 24, so 90000
            // gives "25:00:00".
            long hour = remainTime / 3600L;
            long min = remainTime % 3600L / 60L;
            long sec = remainTime % 60L;
            string txt = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
            return txt;
        }

        //获取到指定时间差
        //传str格式:2014-1-1
        public static long getDiffSeconds(string otherTime)
        {
            // DateTime.Parse reads otherTime as local time in the current culture; the result is
            // positive for a future moment, negative for a past one, truncated to whole seconds.
            var resultTime = DateTime.Parse(otherTime);
            long retval = (long)resultTime.Subtract(DateTime.Now).TotalSeconds;
            return retval;
        }

        //获取当前Unix标准时间戳（UTC/GMT时间）
        public static long getTimeStamp()
        {
            // Counts from a UTC midnight at the Unix epoch to UtcNow, giving the standard Unix
            // timestamp in whole seconds.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (long)ts.TotalSeconds;
        }

        // 获取相隔的毫秒数
        // 默认计算到现在的时间
        public static long getNowMilli(string startTime = "1970-1-1", string endTime = null)
        {
            // Both ends are local times, so with the default start this counts from local midnight
            // of the epoch day and differs from a UTC timestamp by the device's UTC offset.
            if (endTime == null)
                return (long)DateTime.Now.Subtract(DateTime.Parse(startTime)).TotalMilliseconds;

            DateTime date1 = DateTime.Parse(endTime);
            DateTime date2 = DateTime.Parse(startTime);
            long retval = (long)date1.Subtract(date2).TotalMilliseconds;

            return retval;
        }

        public static long getNowSeconds(string endTimeStr = null)
        {
            // With no argument this measures DateTime.Now; otherwise the string is parsed as local
            // time.
            DateTime endTime = DateTime.Now;
            if (endTimeStr != null)
            {
                endTime = DateTime.Parse(endTimeStr);
            }
            return getNowSeconds(endTime);
        }

        public static long getNowSeconds(DateTime endTime)
        {
            // The parsed epoch has Unspecified kind, so ToLocalTime shifts it as if it were UTC;
            // subtracting that local epoch from a local endTime gives a true Unix timestamp in
            // seconds.
            DateTime startTime = DateTime.Parse("1970-1-1");
            startTime = startTime.ToLocalTime();

            long retval = (long)endTime.Subtract(startTime).TotalSeconds;

            return retval;
        }

        //fileName是文件名，后缀也需要带上
        public static string getAppPath(string fileName)
        {
            string retval = string.Empty;

            retval = "jar:file://" + Application.dataPath + "!/assets/" + fileName;

            return retval;
        }

        //转换左右旋转角度
        public static float convertD2R(float degree)
        {
            // Maps an angle in [0, 360) to a signed roll: 30 gives -30 and 350 gives 10.
            if (degree < 180f)
            {
                return -degree;
            } //Roll左
            else
            {
                return 360f - degree; //Roll右
            }
        }

        public static Vector3 getFinal(Transform t, Vector3 cross1, Vector3 cross2, float angle)
        {
            // Rotates t about its own position around the axis cross1 × cross2 by angle degrees,
            // records the resulting euler angles, then restores the old ones, so t ends unchanged
            // and only the would-be rotation is returned.
            Vector3 tempVec = Vector3.Cross(cross1, cross2);//求出x Z轴上的向量
            Vector3 oriAngle = t.eulerAngles;
            t.RotateAround(t.position, tempVec, angle);//沿着两轴向量旋转angle

            Vector3 tempAngle = t.eulerAngles;
            t.eulerAngles = oriAngle;//先让方向指向本地
            return tempAngle;
        }

        public static ArrayList raycastAllMesh(ArrayList list, Vector3 originalPos, float distance = 30f)
        {
            // For each MeshCollider hit on a downward ray, records the point and recurses from 5
            // units below it with a 1000-unit ray, collecting mesh surfaces stacked beneath the
            // start. Other colliders are skipped; each recursion starts lower and ends when
            // nothing lies below. The given list is filled and returned, so it must not be null.
            RaycastHit[] hits = Physics.RaycastAll(originalPos, Vector3.down, distance);
            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider is MeshCollider)
                    {
                        list.Add(hits[i].point);
                        Vector3 tempPos = hits[i].point;
                        tempPos.y -= 5f;
                        raycastAllMesh(list, tempPos, 1000f);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 检测碰撞点Y值最低的mesh
        /// </summary>
        /// <param name="originalPos">原始坐标</param>
        /// <param name="distance">距离</param>
        /// <returns></returns>
        public static Vector3 raycastMesh(Vector3 originalPos, float distance = 30f)
        {
            // dy is a hit's height above the ray's end, so the smallest dy is the lowest
            // MeshCollider hit: origin y 10, distance 30, hits at y 5 and -3 give dy 25 and 17, so
            // the hit at -3 wins. With no mesh hit the ray's end point is returned.
            Vector3 smallPos = originalPos;
            smallPos.y -= distance;
            float minMy = distance;
            RaycastHit[] hits = Physics.RaycastAll(originalPos, Vector3.down, distance);

            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider is MeshCollider)
                    {
                        float dy = hits[i].point.y - (originalPos.y - distance);
                        if (dy < minMy)
                        {
                            minMy = dy;
                            smallPos = hits[i].point;
                        }
                    }
                }
            }
            return smallPos;
        }

        /// <summary>
        /// 序列化属性
        /// </summary>
        /// <param name="attr">attr[index] = value</param>
        /// <param name="split">like: STRENGTH(+10) and STRENGTH(+20),we can express it as : "0/+10,1/+20"</param>
        /// <returns></returns>
        public static string serializeAttr(int[] attr, string split = ",")
        {
            // Joins the values with split, e.g. [5, 7, 9] gives "5,7,9"; an empty array gives ""
            // and a null one throws on attr.Length.
            string retval = string.Empty;

            if (attr.Length > 0)
            {
                for (int i = 0; i < attr.Length; i++)
                {
                    if (i == 0)
                    {
                        retval = attr[0].ToString();
                    }
                    else
                    {
                        retval = retval + split + attr[i];
                    }
                }
            }

            return retval;
        }

        public static string setTextColor(string contents, string strColor)
        {
            // Wraps text in bracket colour markup: ("Hi", "ff0000") gives "[ff0000]Hi[-]".
            return "[" + strColor + "]" + contents + "[-]";
        }

        //格式，批量: key-value "1-21,2-23,3-23"
        public static string serializeDict(Dictionary<int, long> dict)
        {
            // {1: 21, 2: 23} gives "1-21,2-23". Only the entry whose key equals the last key gets
            // no comma; Keys.Last() walks all keys on every iteration, so cost is quadratic.
            string retval = string.Empty;

            foreach (var item in dict)
            {
                retval = retval + item.Key + "-" + item.Value;
                if (item.Key != dict.Keys.Last())
                {
                    retval = retval + ",";
                }
            }

            return retval;
        }
        //格式，批量: key-value 
        public static string serializeDict(Dictionary<short, List<int>> dict)
        {
            // {1: [3, 4], 2: [5]} gives "1(3|4),2(5)"; serializeAttr joins each list with '|', and
            // an empty list gives "1()".
            string retval = string.Empty;

            foreach (var item in dict)
            {
                retval = retval + item.Key + "(";
                int[] arrItem = item.Value.ToArray();
                retval = retval + serializeAttr(arrItem, "|");
                if (item.Key == dict.Keys.Last())
                {
                    retval = retval + ")";
                }
                else
                {
                    retval = retval + "),";
                }
            }

            return retval;
        }

        /// <summary>
        /// Same output as listToStr with a comma, but a null list throws on list.Count.
        /// </summary>
        public static string listToString(List<int> list)
        {
            string retval = string.Empty;

            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (i == list.Count - 1)
                    {
                        retval = retval + list[i];
                    }
                    else
                    {
                        retval = retval + list[i] + ",";
                    }
                }
            }

            return retval;
        }

        public static string listToString(List<string> list)
        {
            string retval = string.Empty;

            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (i == list.Count - 1)
                    {
                        retval = retval + list[i];
                    }
                    else
                    {
                        retval = retval + list[i] + ",";
                    }
                }
            }

            return retval;
        }

        public static bool isInside(Vector3 playerPos, Vector3 center, float radius)
        {
            // Cheap x and y checks reject far points before the distance test; Vector2.Distance
            // drops z, so this is a circle test in the XY plane with the boundary inside. Center
            // (0,0), radius 5 and point (3,4) are exactly 5 apart and return true.
            if (Math.Abs(playerPos.x - center.x) > radius)
            {
                return false;
            }
            if (Math.Abs(playerPos.y - center.y) > radius)
            {
                return false;
            }
            if (Vector2.Distance(playerPos, center) > radius)
            {
                return false;
            }
            return true;
        }


        public static string GetNameByLength(string name, int len)
        {
            // Width rule: a character below 128 counts 1, except A-Z which count 2, and any other
            // character counts 2. Characters are kept while the running width stays within len;
            // width only grows, so once past len nothing more is kept. "Ab中" with len 3 keeps A
            // (2) and b (3) but not 中 (5), giving "Ab".
            int num = 0;
            char[] ch = name.ToCharArray();
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < ch.Length; i++)
            {
                if (ch[i] >> 7 == 0)
                {
                    if (ch[i] >= 65 && ch[i] <= 90)
                    {
                        num = num + 2;
                    }
                    else
                    {
                        num++;
                    }
                }
                else
                {
                    num = num + 2;
                }

                if (num <= len)
                {
                    sb.Append(ch[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取字符串长度
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int getStrLen(string name)
        {
            // Same width rule as GetNameByLength, so "Ab中" measures 2 + 1 + 2 = 5.
            int num = 0;
            char[] ch = name.ToCharArray();

            for (int i = 0; i < ch.Length; i++)
            {
                if (ch[i] >> 7 == 0)
                {
                    if (ch[i] >= 65 && ch[i] <= 90)
                    {
                        num = num + 2;
                    }
                    else
                    {
                        num++;
                    }
                }
                else
                {
                    num = num + 2;
                }
            }
            return num;
        }


        //线段与线段交点  
        public static bool pointInPolygon(Vector2 inputPos, Vector2[] edge)
        {
            // Crossing-number test: j trails i, starting at the last vertex so the polygon closes,
            // and the flag flips for each edge that straddles the point's y and meets that
            // horizontal line left of the point; an odd count means inside. Null or fewer than two
            // vertices returns true.
            if (edge == null || edge.Length < 2)
            {
                return true;
            }
            int size = edge.Length;
            int i;
            int j = size - 1;
            bool flag = false;
            for (i = 0; i < size; i++)
            {
                if ((edge[i].y < inputPos.y && edge[j].y >= inputPos.y) ||
                    (edge[j].y < inputPos.y && edge[i].y >= inputPos.y))
                {
                    // Edges lying wholly right of the point skip the division.
                    if (edge[i].x <= inputPos.x || edge[j].x <= inputPos.x)
                    {
                        // Square (0,0),(2,0),(2,2),(0,2) with point (1,1): only the edges at x = 2
                        // and x = 0 straddle y = 1; the first fails the x check, the second
                        // crosses at 0 < 1 and flips the flag once, so the point is inside.
                        flag ^= (edge[i].x + (inputPos.y - edge[i].y) / (edge[j].y - edge[i].y) * (edge[j].x - edge[i].x) < inputPos.x);
                    }
                }
                j = i;
            }
            return flag;
        }

        /// <summary>
        /// 获得贴近边界的点
        /// </summary>
        /// <param name="aPoint">靠近多边形内的点</param>
        /// <param name="bPoint">原始点</param>
        /// <param name="edge"></param>
        public static Vector2 SegmentsNearestOnPolygon(Vector2 aPoint, Vector2 bPoint, Vector2[] edge)
        {
            // Walks the edges (edge[i] with the previous vertex, wrapping from the last) and stops
            // at the first one the segment aPoint-bPoint properly crosses, returning the point on
            // that edge nearest bPoint. Vector2.zero means no crossing, so it is also returned
            // when nothing is crossed, and a crossing exactly at the origin reads as none.
            Vector2 l_vec2 = Vector2.zero;
            int l_size = edge.Length - 1;
            for (int i = 0; i < edge.Length; i++)
            {
                l_vec2 = SegmentsIntr(aPoint, bPoint, edge[i], edge[l_size]);
                if (l_vec2 != Vector2.zero)
                {
                    return NearestPointOnSegment(bPoint, edge[i], edge[l_size]);
                }
                l_size = i;
            }
            return Vector2.zero;
        }


        /// <summary>
        /// len / d is the projection parameter, clamped to the ends: segment (0,0)-(4,0) and point
        /// (1,3) give len 4, d 16, parameter 0.25, so (1,0); point (-2,1) gives len -8 and returns
        /// the start.
        /// </summary>
        public static Vector2 NearestPointOnSegment(Vector2 point, Vector2 segmentStart, Vector2 segmentEnd)
        {
            Vector2 l_dif = segmentEnd - segmentStart;
            Vector2 l_ang = point - segmentStart;
            float len = Vector2.Dot(l_dif, l_ang);
            float d = Vector2.Dot(l_dif, l_dif);
            if (len < 0)
            {
                return segmentStart;
            }
            if (len > d)
            {
                return segmentEnd;
            }
            Vector2 project = segmentStart + (len / d) * l_dif;
            return project;
        }
        //线段与线段交点
        public static Vector2 SegmentsOnPolygon(Vector2 aPoint, Vector2 bPoint, Vector2[] edge)
        {
            // Same edge walk as SegmentsNearestOnPolygon, but returns the crossing point itself,
            // or Vector2.zero when no edge is crossed.
            Vector2 l_vec2 = Vector2.zero;
            int l_size = edge.Length - 1;
            for (int i = 0; i < edge.Length; i++)
            {
                l_vec2 = SegmentsIntr(aPoint, bPoint, edge[i], edge[l_size]);
                if (l_vec2 != Vector2.zero)
                {
                    break;
                }
                l_size = i;
            }
            return l_vec2;
        }

        private static Vector2 SegmentsIntr(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            // Each term is a 2D cross product, twice a triangle's signed area: the signs tell on
            // which side of line ab c and d lie. The same sign or zero means cd doesn't straddle
            // ab, so touching and collinear cases count as no crossing.
            float l_tempLeft = (a.x - c.x) * (b.y - c.y) - (a.y - c.y) * (b.x - c.x);
            float l_tempRight = (a.x - d.x) * (b.y - d.y) - (a.y - d.y) * (b.x - d.x);
            if (l_tempLeft * l_tempRight >= 0)
            {
                return Vector2.zero;
            }

            // The same test with roles swapped, for a and b against line cd; the second area
            // follows from the three already known instead of another cross product.
            float l_tempLeft2 = (c.x - a.x) * (d.y - a.y) - (c.y - a.y) * (d.x - a.x);
            float l_tempRight2 = l_tempLeft2 + l_tempLeft - l_tempRight;
            if (l_tempLeft2 * l_tempRight2 >= 0)
            {
                return Vector2.zero;
            }

            // k is the fraction along a→b where cd is met: a (0,0), b (2,0), c (1,-1), d (1,1)
            // give areas -2 and 2, then 2 and -2, so k = 2 / 4 = 0.5 and the point is (1,0).
            float k = l_tempLeft2 / (l_tempRight - l_tempLeft);
            float l_x = k * (b.x - a.x);
            float l_y = k * (b.y - a.y);
            return new Vector2(a.x + l_x, a.y + l_y);
        }

        /// <summary>
        /// Turns a polyline into a closed outline of half-width width: each segment is offset to
        /// its left into template1 and to its right into template2, two points per segment. ret
        /// holds 2n points, the left side from start to end, then the right side from end back to
        /// start. Consecutive vertices must differ, since their distance is a divisor.
        /// </summary>
        public static Vector2[] line2Poly(float width, Vector2[] vertexs)
        {
            if (vertexs == null || vertexs.Length <= 1)
            {
                return null;
            }
            Vector2[] template1 = new Vector2[vertexs.Length * 2 - 2];
            Vector2[] template2 = new Vector2[vertexs.Length * 2 - 2];

            Vector2[] ret = new Vector2[vertexs.Length * 2];

            for (int i = 0; i < vertexs.Length - 1; i++)
            {
                Vector2 vert1 = vertexs[i];
                Vector2 vert2 = vertexs[i + 1];

                float distance = Vector2.Distance(vert1, vert2);
                // (verticalX, verticalY) is the unit direction turned 90°: template1 moves by
                // (-dy, dx) * width / length, template2 the opposite way. Segment (0,0)-(2,0) with
                // width 1 gives template1 (0,1),(2,1) and template2 (0,-1),(2,-1).
                float verticalX = (vert2.y - vert1.y) / distance;
                float verticalY = (vert2.x - vert1.x) / distance;

                template1[i * 2].x = vert1.x - width * verticalX;
                template1[i * 2].y = vert1.y + width * verticalY;
                template1[i * 2 + 1].x = vert2.x - width * verticalX;
                template1[i * 2 + 1].y = vert2.y + width * verticalY;

                template2[i * 2].x = vert1.x + width * verticalX;
                template2[i * 2].y = vert1.y - width * verticalY;
                template2[i * 2 + 1].x = vert2.x + width * verticalX;
                template2[i * 2 + 1].y = vert2.y - width * verticalY;
            }

            //计算交点
            ret[0] = template1[0];
            // Inner joints come from passing consecutive offset segments to
            // Math3D.LineIntersection, which writes into ret by reference; the two ends are copied
            // from the offsets. For three vertices ret has 6 points: ret[0..2] on the left side
            // and ret[3..5] on the right side in reverse.
            for (int i = 1; i < template1.Length - 1; i += 2)
            {
                int index = i / 2 + 1;
                Math3D.LineIntersection(template1[i - 1], template1[i], template1[i + 1], template1[i + 2], ref ret[index]);
            }
            ret[ret.Length / 2 - 1] = template1[template1.Length - 1];

            ret[ret.Length - 1] = template2[0];
            for (int i = 1; i < template2.Length - 1; i += 2)
            {
                // index counts down from the end, so the right side is stored backwards and the
                // outline closes back at ret[0].
                int index = ret.Length - 1 - (i / 2 + 1);
                Math3D.LineIntersection(template2[i - 1], template2[i], template2[i + 1], template2[i + 2], ref ret[index]);
            }
            ret[ret.Length / 2] = template2[template2.Length - 1];

            return ret;
        }


        //求得角度，从正北开始,顺时针
        public static float calcAngle(Vector2 @from, Vector2 to)
        {
            // The Vector2 arguments become Vector3 with z = 0, so right.z is from.x * to.y -
            // from.y * to.x; Vector2.Angle gives 0..180, made negative when to lies clockwise of
            // from: from (0,1), to (1,0) gives -90.
            float angle;
            Vector3 right = Vector3.Cross(@from, to);
            angle = Vector2.Angle(@from, to);
            return right.z < 0 ? -angle : angle;
        }

        //根据坐标点获取x/y轴向的旋转值
        public static float getRotateAngle(Vector3 x1, Vector3 x2)
        {
            // Only x and y are used; a zero x2 returns 0 before the double overload runs.
            if (x2 == Vector3.zero)
            {
                return 0f;
            }
            return getRotateAngle(x1.x, x1.y, x2.x, x2.y);
        }

        // 根据两个向量得到旋转量
        public static float getRotateAngle(double x1, double y1, double x2, double y2)
        {
            // Equal vectors give 0, and any two vectors sharing the same x give 90 whatever their
            // y.
            if (Math.Abs(x1 - x2) < PRECISION && Math.Abs(y1 - y2) < PRECISION)
            {
                return 0; //平行于Y轴
            }

            if (Math.Abs(x1 - x2) < PRECISION)
            {
                return 90; //平行于X轴
            }

            //将x2 圆心 y2 原点坐标
            //原向量归一化
            double vector = Math.Sqrt(x1 * x1 + y1 * y1);
            // Both vectors are normalised so their dot product is the cosine of the angle between
            // them.
            x1 /= vector;
            y1 /= vector;

            vector = Math.Sqrt(x2 * x2 + y2 * y2);
            x2 /= vector;
            y2 /= vector;

            //获取角度
            double sit = x1 * x2 + y1 * y2;
            double angle;
            // Values that rounding pushes just past ±1 would make Acos return NaN, so cosines near
            // ±1 are snapped to 0 or π.
            if (Math.Abs(sit - 1) <= PRECISION)
            {
                angle = 0;
            }
            else if (Math.Abs(sit + 1) <= PRECISION)
            {
                angle = Math.PI;
            }
            else
            {
                angle = Math.Acos(sit); //返回弧度

                // A negative cross product means the second vector is clockwise from the first, so
                // the angle goes the long way round and the result lies in [0, 360)
                // counter-clockwise from (x1, y1): (1,0) to (0,-1) gives Acos π/2, cross -1, so
                // 3π/2, which is 270.
                double angle2 = x1 * y2 - x2 * y1;
                if (angle2 < 0)
                {
                    angle = 2 * Math.PI - angle;
                }
            }

            var result = (angle * 180) / Math.PI;
            return (float)result;
        }

        //加密一个数字
        public static byte[] encryptNum(int num)
        {
            //防止不够
            byte[] results = new byte[PWD_ENCRYPT_NUM];

            // Layout of the 40 bytes: slots 3, 17, 23 and 31 (encryptIndies) hold four randomly
            // chosen positions, those positions hold the four bytes of num, and every other byte
            // is a check value derived from num and its index. The random positions usually make
            // two encodings of the same number differ.
            int[] resultIndies = createResultIndies(results);
            // BitConverter follows machine byte order; decryptNum treats the first stored byte as
            // the lowest, which matches a little-endian machine.
            byte[] bytesNum = BitConverter.GetBytes(num);

            for (int i = 0; i < encryptIndies.Length; i++)
            {
                results[resultIndies[i]] = bytesNum[i];
            }

            for (int i = 0; i < PWD_ENCRYPT_NUM; i++)
            {
                //跳过结果存放位置
                if (checkIndex(i, resultIndies))
                {
                    continue;
                }

                // Check byte: num + (num + 456789) / 2 + i³ * 873, reduced mod 256; num 10 at i 0
                // gives 10 + 228399 = 228409, and 228409 % 256 = 57.
                int tempResult = num + (num + 456789) / 2 + i * i * i * 873;
                results[i] = (byte)(tempResult % 256);
            }

            return results;
        }

        public static int decryptNum(byte[] datas)
        {
            // Reads the four positions from the fixed slots, rebuilds the int from the bytes
            // there, then recomputes every check byte and returns -1 on any mismatch; null input
            // returns 0. datas must hold at least 40 bytes, and its stored positions must lie
            // inside it.
            if (datas == null)
            {
                return 0;
            }

            int[] resultIndies = new int[4];
            for (int i = 0; i < resultIndies.Length; i++)
            {
                resultIndies[i] = datas[encryptIndies[i]];
            }

            int result = (datas[resultIndies[3]] & 0xff) << 24
                         | (datas[resultIndies[2]] & 0xff) << 16 | (datas[resultIndies[1]] & 0xff) << 8
                         | (datas[resultIndies[0]] & 0xff);
            for (int i = 0; i < PWD_ENCRYPT_NUM; i++)
            {
                //跳过结果存放位置
                if (checkIndex(i, resultIndies))
                {
                    continue;
                }

                int tempResult = result + (result + 456789) / 2 + i * i * i * 873;
                if (datas[i] != tempResult % 256)
                {
                    return -1;
                }
            }

            return result;
        }

        // 检查是否是加密位置
        private static bool checkIndex(int index, int[] resultIndies)
        {
            // Matches the four fixed slots and any position already chosen; the -1 placeholders of
            // a partly filled array never equal a real index.
            for (int i = 0; i < encryptIndies.Length; i++)
            {
                if (index == encryptIndies[i])
                {
                    return true;
                }
            }

            for (int i = 0; i < resultIndies.Length; i++)
            {
                if (index == resultIndies[i])
                {
                    return true;
                }
            }

            return false;
        }

        private static int getValidIndex(int index, int[] resultIndies)
        {
            // Steps forward, wrapping from 39 to 0, until a free byte turns up; at most 8 of the
            // 40 bytes are ever taken, so the loop ends.
            while (checkIndex(index, resultIndies))
            {
                index++;
                if (index >= PWD_ENCRYPT_NUM)
                {
                    index = 0;
                }
            }

            return index;
        }

        private static int[] createResultIndies(byte[] results)
        {
            // Every entry starts at -1 so unfilled entries can't collide; then each of the four
            // draws 0..39, moves to the next free byte, and is recorded both in the returned array
            // and in results at the matching fixed slot. The chosen positions are distinct and
            // never overlap the fixed slots.
            int[] retvals = new int[4];
            for (int i = 0; i < retvals.Length; i++)
            {
                retvals[i] = -1;
            }

            for (int i = 0; i < retvals.Length; i++)
            {
                //产生0~39的随机数
                int index = getRandArea(0, PWD_ENCRYPT_NUM);

                index = getValidIndex(index, retvals);
                retvals[i] = index;

                //写入下标值，等着数据写入
                results[encryptIndies[i]] = (byte)index;
            }

            return retvals;
        }

        public static long GenerateIntID()
        {
            // Takes the first 8 of the GUID's 16 bytes as a long, so the value can be negative.
            byte[] buffer = Guid.NewGuid().ToByteArray();
            return BitConverter.ToInt64(buffer, 0);
        }

        public static string GenerateStringID()
        {
            // Multiplies (byte + 1) over the 16 GUID bytes in unchecked long arithmetic, so the
            // product wraps on overflow, then subtracts the current tick count and prints
            // lowercase hex; negative results print as two's-complement digits.
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                i *= ((int)b + 1);
            }

            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }

        //传入秒，返回时间格式
        public static string second2TimeFormat(float second)
        {
            //分
            int intSecond = (int)second;
            // Fractions are truncated and minutes aren't capped: 125.7 gives "02:05" and 3725
            // gives "62:05".
            var min = intSecond / 60;
            var sec = intSecond - min * 60;

            var minStr = min >= 10 ? min.ToString() : ("0" + min);
            var secStr = sec >= 10 ? sec.ToString() : ("0" + sec);

            return minStr + ":" + secStr;
        }

        public static string second2HourTimeFormat(float secondTime)
        {
            //分
            int intSecond = (int)secondTime;
            // Above 3600 seconds only hours and minutes print, so 3725 gives "01:02"; 125 gives
            // "02:05".
            var hour = intSecond / 3600;
            var min = (intSecond % 3600) / 60;
            var sec = (intSecond % 3600) % 60;

            var hourStr = hour >= 10 ? hour.ToString() : ("0" + hour);
            var minStr = min >= 10 ? min.ToString() : ("0" + min);
            var secStr = sec >= 10 ? sec.ToString() : ("0" + sec);

            if (secondTime > 3600)
            {
                return (hourStr + ":" + minStr);
            }
            else
            {
                return (minStr + ":" + secStr);
            }

        }

        public static string second2DayTimeFormat(float secondTime)
        {
            int intSecond = (int)secondTime;
            // 90061 seconds is 1 day, 1 hour, 1 minute, 1 second and prints "1天01:01"; 3725 prints
            // "01:02:05"; 125 prints "02:05".
            var day = intSecond / (24 * 3600);
            var hour = (intSecond % (24 * 3600)) / 3600;
            var min = (intSecond % 3600) / 60;
            var sec = (intSecond % 3600) % 60;

            var hourStr = hour >= 10 ? hour.ToString() : ("0" + hour);
            var minStr = min >= 10 ? min.ToString() : ("0" + min);
            var secStr = sec >= 10 ? sec.ToString() : ("0" + sec);

            if (secondTime >= 24 * 3600)
            {
                return (day + "天" + hourStr + ":" + minStr);
            }
            else if (secondTime >= 3600)
            {
                return (hourStr + ":" + minStr + ":" + secStr);
            }
            else
            {
                return (minStr + ":" + secStr);
            }
        }

        /// <summary>
        ///返回今日剩余时间
        /// </summary>
        /// <param name="secTime">服务器传来的时间格式(单位:秒)</param>
        /// <returns></returns>
        public static long getDayLastSecond(long secTime)
        {
            // Converts secTime to local time, moves to the next local midnight and returns the
            // seconds until then, so 23:00:00 local gives 3600; getNowSeconds puts that midnight
            // on the same epoch-seconds scale as secTime.
            DateTime dt = getDateTime(secTime * 1000);
            dt = dt.AddDays(1).Date;
            var temp = dt.AddSeconds(-1);
            long dateLastTime = getNowSeconds(dt);

            return (dateLastTime - secTime);
        }
        /// <summary>
        /// 是否同一天
        /// </summary>
        /// <returns></returns>
        public static bool isSameDay(long nowTime, long buyDay)
        {
            // A rolling 24-hour window from buyDay, not a calendar day: buyDay + 86399 counts,
            // buyDay + 86400 does not, and a nowTime before buyDay is false.
            return nowTime >= buyDay && nowTime < buyDay + 24 * 60 * 60;
        }

        /// <summary>
        ///返回本月剩余时间
        /// </summary>
        /// <returns></returns>
        public static long getMonthLastSecond(long secondTime)
        {
            // Goes to local midnight on the first of the month, adds one month and steps back one
            // second to the month's last second, then returns the seconds from secondTime to it;
            // at 23:59:00 on the last day that gives 59.
            DateTime dt = getDateTime(secondTime * 1000);

            dt = dt.AddDays(1 - dt.Day).Date;
            dt = dt.AddMonths(1);
            dt = dt.AddSeconds(-1);
            return getNowSeconds(dt) - secondTime;
        }

        #region QRCode
        /// <summary>
        /// ZXing's BarcodeWriter returns Color32 pixels sized by width and height, which generateQR
        /// copies straight into a texture of the same size.
        /// </summary>
        private static Color32[] Encode(string textForEncoding, int width, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    Height = height,
                    Width = width
                }
            };
            return writer.Write(textForEncoding);
        }

        //生成二维码
        public static Texture2D generateQR(string text, int w = 256, int h = 256)
        {
            // The texture uses Unity's default format with mipmaps; SetPixels32 needs exactly w *
            // h pixels, and Apply uploads them.
            Texture2D texture = new Texture2D(w, h);
            var encoded = Encode(text, texture.width, texture.height);
            texture.SetPixels32(encoded);
            texture.Apply();
            return texture;
        }
        #endregion
    }
}//end FrameWork
