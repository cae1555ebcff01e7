/*
 * Holds one serialized key/value pair; the key is read-only except through SetKV, which writes
 * both, while Value can be changed alone.
 */
using System;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// 词典单元，GenericDict 以其列表序列化保存；具体类型需继承此类并带无参构造函数
    /// </summary>
    [Serializable]
    public abstract class GenericDictItem<K, V>
    {
        [SerializeField]
        private K key;

        [SerializeField]
        private V value;

        public K Key
        {
            get { return this.key; }
        }

        public V Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public void SetKV(K key, V value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
