/*
 * Holds one GuideNode and forwards calls to it. Init must load it before SetConfig, SaveConfig or
 * Print, since each of those dereferences the field and throws while it is null.
 */
using Framework;
using Game;

namespace Config
{
    /// <summary>
    /// 引导节点管理
    /// </summary>
    public class GuideNodeAgent : XSingleton<GuideNodeAgent>
    {
        private GuideNode _guideNode;

        public GuideNode _GuideNode
        {
            get { return _guideNode; }
        }

        public void Init()
        {
            _guideNode = GuideNode.Load();
        }

        public void SetConfig(Node node)
        {
            _guideNode.SetConfig(node);
        }

        public void SaveConfig()
        {
            _guideNode.Save();
        }

        public void Print()
        {
            _guideNode.Print();
        }
    }
}
