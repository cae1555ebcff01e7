/*
 * Masks or detects listed words by case-insensitive ordinal substring search against a list that
 * Words loads once, on first use; a missing asset leaves the list empty, so every text then passes
 * unchanged.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

namespace Monster
{
    /// <summary>
    /// 敏感词过滤。词库为 Resources/SensitiveWord（文本，每行一个词），首次使用时加载
    /// </summary>
    public class SensitiveWordMgr : Singleton<SensitiveWordMgr>
    {
        private const string WORD_PATH = "SensitiveWord";
        private List<string> _words;

        private List<string> Words
        {
            get
            {
                if (_words == null)
                {
                    _words = new List<string>();
                    TextAsset asset = Resources.Load<TextAsset>(WORD_PATH);
                    if (asset != null)
                    {
                        // Trimming after splitting on '\n' also strips '\r', so either line ending
                        // works; blank lines are skipped.
                        foreach (string line in asset.text.Split('\n'))
                        {
                            string word = line.Trim();
                            if (word.Length > 0) _words.Add(word);
                        }
                    }
                    else
                    {
                        Debug.LogError("敏感词库不存在: " + WORD_PATH);
                    }
                }
                return _words;
            }
        }

        /// <summary>
        /// 把文本中的敏感词逐字替换为 mask
        /// </summary>
        public string Replace(string text, char mask)
        {
            if (string.IsNullOrEmpty(text)) return text;
            char[] chars = text.ToCharArray();
            foreach (string word in Words)
            {
                // Hits are searched for in the original text, so overlapping words are all masked:
                // with "ab" and "bc" listed and mask '*', "abc" becomes "***". An ordinal match
                // spans exactly word.Length chars, so the indexes line up with chars.
                int index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    for (int i = index; i < index + word.Length; i++)
                    {
                        chars[i] = mask;
                    }
                    // Searching resumes after the hit, so "aa" in "aaa" masks only the first two
                    // chars.
                    index = text.IndexOf(word, index + word.Length, StringComparison.OrdinalIgnoreCase);
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// 文本包含敏感词时返回true（调用方据此拒绝改名、签名）
        /// </summary>
        public bool ContainsSensitiveWord(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            foreach (string word in Words)
            {
                if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            }
            return false;
        }
    }
}
