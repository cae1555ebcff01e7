/*
 * Keeps key-value pairs in a plain list of entry objects so that Unity can serialize them, and
 * offers dictionary-style access over that list. Every lookup, insert check and removal is a
 * linear scan that compares keys with Equals. Add does not check for an existing key, so duplicate
 * keys can occur. With duplicates, reads and the indexer setter see only the first match, while
 * Remove drops all matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FrameWork
{
    [Serializable]
    public class GenericDict<K, V, Entry> where Entry : GenericDictItem<K, V>, new()
    {
        /// <summary>
        /// 词典中所有单元
        /// </summary>
        /// <remarks>
        /// 作为序列化保存的对象。
        /// </remarks>
        [SerializeField]
        private List<Entry> list = new List<Entry>();

        #region Methods

        /// <summary>
        /// 添加一项到词典
        /// </summary>
        /// <param name="key">项Key</param>
        /// <param name="value">项Value</param>
        public void Add(K key, V value)
        {
            // Entries are built with the parameterless constructor and then filled by SetKV. No
            // existing key is looked for, so Add(k,1) followed by Add(k,2) leaves two entries for
            // k.
            var sdi = new Entry();
            sdi.SetKV(key, value);
            this.list.Add(sdi);
        }

        /// <summary>
        /// 检测词典是是否包含特定项
        /// </summary>
        /// <param name="key">项Key</param>
        /// <returns>词典是否包含特定项</returns>
        public bool ContainsKey(K key)
        {
            return this.list.Any(sdi => sdi.Key.Equals(key));
        }

        /// <summary>
        /// 移除词典中的特定项
        /// </summary>
        /// <param name="key">特定项Key</param>
        /// <returns>移除操作是否成功</returns>
        /// <remarks>
        /// 在词典中查找特定项，若存在，则移除该项；若不存在，则视为无效操作，忽略之。
        /// </remarks>
        public bool Remove(K key)
        {
            // RemoveAll deletes every entry with the key, so one call clears all duplicates. It
            // returns false only when nothing matched.
            return this.list.RemoveAll(sdi => sdi.Key.Equals(key)) != 0;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// 获取或设置词典中与特定Key关联的Value
        /// </summary>
        /// <param name="key">特定项Key</param>
        /// <returns>特定项Value</returns>
        /// <remarks>
        /// 读取时：若该Key存在，返回与之关联的Value；若该Key不存在，则返回定义的Value类型的默认值。
        /// 设置时：若该Key存在，设置与之关联的Value值；若该Key不存在，则添加该Key及设置的Value。
        /// </remarks>
        public V this[K key]
        {
            get
            {
                // The list is scanned twice, once in ContainsKey and once in First. With duplicate
                // keys, the value of the earliest added entry is returned. A missing key gives
                // default(V), for example 0 for int, so a stored default can't be told apart from
                // absence without calling ContainsKey.
                return this.ContainsKey(key) ? this.list.First(sdi => sdi.Key.Equals(key)).Value : default(V);
            }
            set
            {
                if (this.ContainsKey(key))
                {
                    // Only the first matching entry is updated, and any later duplicates keep
                    // their old values.
                    var sdi = this.list.First(itm => itm.Key.Equals(key));
                    sdi.Value = value;
                }
                else
                {
                    this.Add(key, value);
                }
            }
        }

        /// <summary>
        /// 获取词典中所有项的Key
        /// </summary>
        /// <value>项Key集合</value>
        public List<K> Keys
        {
            // Each read builds a new list in stored order, duplicates included, so changing that
            // list does not change the dictionary.
            get { return this.list.Select(sdi => sdi.Key).ToList(); }
        }

        /// <summary>
        /// 获取词典中所有项的Value
        /// </summary>
        /// <value>项Value集合</value>
        public List<V> Values
        {
            get { return this.list.Select(sdi => sdi.Value).ToList(); }
        }

        #endregion Properties

        /// <summary>
        /// Lets foreach walk the stored entries through the List enumerator. Adding or removing
        /// entries during the loop makes the enumerator throw.
        /// </summary>
        public List<Entry>.Enumerator GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
    }
}
