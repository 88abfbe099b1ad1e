/*
 * Loads tab-separated text tables from Unity TextAssets and splits them into rows of cells.
 * Readfile loads by path under the Config resources folder, while ReadfileByData takes an already
 * loaded object. Both strip carriage returns, split on newlines and then tabs, and return null
 * after logging when the asset is missing, empty or has no more than two lines. ReadConfig builds
 * on Readfile to pass each two-column row to a callback, and access goes through the lazily
 * created Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Beacon.Logic
{
    /// <summary>
    /// 配置类，用于加载配置表
    /// </summary>
    public sealed class Config
    {
        private static Config instance;


        public static Config Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Config();
                }
                return instance;
            }
        }
        /// <summary>
        /// 读取配置
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public List<string[]> Readfile(string path)
        {
            // Resources.Load takes paths relative to a Resources folder, so "Item" is looked up as
            // "Config/Item".
            path= "Config/" + path;
            TextAsset textAsset = Resources.Load(path) as TextAsset;
            if (textAsset==null)
            {
                Debug.Log("配置表读取 失败：" + path);
                return null;
            }
            if (textAsset.text.Length == 0)
            {
                Debug.Log("配置表读取 内容为空：" + path);
                return null;
            }

            List<string[]> list = new List<string[]>();
            // Removing \r first lets Windows line endings split cleanly. A trailing newline still
            // leaves a final empty line, which becomes a row holding one empty string.
            string[] lines = textAsset.text.Replace("\r", "").Split('\n');
            // One or two lines leave no data after the skipped leading lines, so this is treated
            // as empty.
            if (lines.Length <= 2)
            {
                Debug.Log("配置表读取 内容为空：" + path);
                return null;
            }
            // Rows start at index 2, so the first two lines are skipped: a four-line file yields
            // two rows. Cells are not trimmed.
            for (int i = 2; i < lines.Length ; i++)
            {
                list.Add(lines[i].Split('\t'));
            }
            return list;
        }
        public List<string[]> ReadfileByData(UnityEngine.Object data)
        {
            TextAsset textAsset = data as TextAsset;
            if (textAsset == null)
            {
                Debug.Log("配置表读取 失败：" );
                return null;
            }
            if (textAsset.text.Length == 0)
            {
                Debug.Log("配置表读取 内容为空：" );
                return null;
            }
            List<string[]> list = new List<string[]>();
            // Double quotes are removed everywhere in the text before splitting, including any
            // inside cell values.
            string[] lines = textAsset.text.Replace("\"","").Replace("\r", "").Split('\n');
            if (lines.Length <= 2)
            {
                Debug.Log("配置表读取 内容为空：" );
                return null;
            }
            // Only the first line is skipped here, yet the check above still needs at least three
            // lines; a three-line text yields two rows.
            for (int i = 1; i < lines.Length; i++)
            {
                list.Add(lines[i].Split('\t'));
            }
            return list;
        }


        public void Read()
        {
            
                       

        }

        /// <summary>
        /// Does nothing when Readfile returns null. The callback's bool result is ignored.
        /// </summary>
        public void ReadConfig(string str, Func<string[], bool> func)
        {
            List<string[]> rows = this.Readfile(str);
            if (rows == null)
            {
                return;
            }

            for (int i = 0; i < rows.Count; i++)
            {
                string[] line = rows[i];
                // Rows with any other cell count, including blank lines, never reach func.
                if (line.Length == 2)
                {
                    func(line);
                }
            }
        }

    }
}
