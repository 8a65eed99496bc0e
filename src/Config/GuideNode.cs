/*
 * Records guide nodes as a list of GuideConfig entries and stores them as JSON through LitJson.
 * Load reads a TextAsset from Resources and deserializes it. SetConfig copies a Node's ID, Angle,
 * FruitID and Radius into a new entry and appends it to the list. Save writes the whole object
 * back as a .json file under Application.dataPath.
 */
using System.IO;
using System.Collections.Generic;
using Game;
using Framework;
using Jolly.LitJson;
using LitJson;
using UnityEngine;

namespace Config
{
    /// <summary>
    /// 用于存储每个引导节点
    /// </summary>
    [System.Serializable]
    public class GuideConfig
    {
        /// <summary>
        /// 对应节点ID
        /// </summary>
        public int ID;
        /// <summary>
        /// 角度
        /// </summary>
        public float Angle;
        /// <summary>
        /// 水果ID
        /// </summary>
        public int FruitID;
        /// <summary>
        /// 半径
        /// </summary>
        public float Radius;

        /// <summary>
        /// LitJson's ToObject creates each list entry through this parameterless constructor and
        /// then fills its fields.
        /// </summary>
        public GuideConfig()
        {
        }
        public GuideConfig(Node node)
        {
            this.ID = node.ID;
            this.Angle = node.Angle;
            this.FruitID = node.FruitID;
            this.Radius = node.Radius;
        }
        public override string ToString()
        {
            return $"ID:{this.ID}==Angle:{this.Angle}==FruitID:{this.FruitID}==Radius:{this.Radius}";
        }
    }

    /// <summary>
    /// 引导节点
    /// </summary>
    [System.Serializable]
    public class GuideNode
    {
        /// <summary>
        /// ToJson writes and ToObject reads this list under the name guideNodes, so renaming it
        /// changes the file format.
        /// </summary>
        public List<GuideConfig> guideNodes;
        /// <summary>
        /// 配置文件路径
        /// </summary>
        public static string FilePath
        {
            get
            {
                // The extensionless path Resources.Load takes. Save writes it, as a .json file,
                // into the project's Resources folder.
                return Path.Combine("Configs/guide_config");
            }
        }
        /// <summary>
        /// 加载节点信息
        /// </summary>
        /// <returns></returns>
        public static GuideNode Load()
        {
            // Resources.Load returns null when no asset exists at this path, so a missing file
            // makes .text throw.
            return JsonMapper.ToObject<GuideNode>(Resources.Load<TextAsset>(FilePath).text);
        }

        public GuideNode()
        {
            guideNodes = new List<GuideConfig>();
        }
        public void SetConfig(Node node)
        {
            GuideConfig config = new GuideConfig(node);
            // Entries are appended with no duplicate check, so passing the same node twice adds a
            // second entry.
            guideNodes.Add(config);
        }
        public void Print()
        {
            foreach (GuideConfig config in guideNodes)
            {
                Debugger.Log("<color=yellow>" + config.ToString() + "</color>");
            }
        }
        /// <summary>
        /// 保存节点配置
        /// </summary>
        public void Save()
        {
            string filePath = Path.Combine(Application.dataPath, "Game/Resources", FilePath + ".json");
            // The parent folder is created first because File.WriteAllText fails when the
            // directory does not exist.
            string fileDir = Directory.GetParent(filePath).FullName;
            if (!Directory.Exists(fileDir))
                Directory.CreateDirectory(fileDir);
            string jsonData = JsonMapper.ToJson(this);
            File.WriteAllText(filePath, jsonData);
        }
    }
}
