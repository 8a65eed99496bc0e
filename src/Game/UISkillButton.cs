/*
 * Skill button that forwards clicks to GameController with its id and shows the player's bomb or
 * hammer count. The count refreshes whenever RefreshSkillNumEventArgs fires. Init subscribes to
 * the click and to the event, and OnDestroy removes the event listener.
 */
using Framework;
using Framework.UI;
using TMPro;
using UnityEngine;
namespace Game
{
    public class UISkillButton : UIBehaviourBase
    {
        [SerializeField] protected UIButton _btn;
        [SerializeField] private GameObject _skillTv;
        [SerializeField] private GameObject _skillNumBg;
        [SerializeField] private TextMeshProUGUI _skillNum;

        public int id;

        private bool IsBusiOpen { get { return GameSystem._PlayerManager.IsBusiOpen; } }

        public override void Init()
        {
            base.Init();
            _btn.onClick.AddListener(OnSkillTriggered);
            // With IsBusiOpen off, the count background stays shown and _skillTv stays hidden,
            // because OnRefreshNum toggles them only when the flag is on.
            _skillNumBg.SetActive(!IsBusiOpen);
            _skillTv.SetActive(false);
            GameSystem._eventManager.AddListener<RefreshSkillNumEventArgs>(OnRefreshNum);
            OnRefreshNum();
        }

        private void OnDestroy()
        {
            GameSystem._eventManager.RemoveListener<RefreshSkillNumEventArgs>(OnRefreshNum);
        }

        private void OnSkillTriggered()
        {
            GameController.GetInstance.OnUseSkill(id);
        }

        private void OnRefreshNum(object obj = null, IEventArgs args = null)
        {
            // id must equal the Bomb or Hammer ItemType value; any other id leaves the display
            // unchanged.
            switch (id)
            {
                case (int)ItemType.Bomb:
                    if (IsBusiOpen)
                    {
                        // With the flag on, a count above zero shows the count background, and
                        // zero shows _skillTv instead.
                        _skillNumBg.SetActive(GameSystem._PlayerManager.BombNum > 0);
                        _skillTv.SetActive(GameSystem._PlayerManager.BombNum == 0);
                    }
                    // A count of 3 displays as "x3".
                    _skillNum.text = "x" + GameSystem._PlayerManager.BombNum.ToString();
                    break;
                case (int)ItemType.Hammer:
                    if (IsBusiOpen)
                    {
                        _skillNumBg.SetActive(GameSystem._PlayerManager.HammerNum > 0);
                        _skillTv.SetActive(GameSystem._PlayerManager.HammerNum == 0);
                    }
                    _skillNum.text = "x" + GameSystem._PlayerManager.HammerNum.ToString();
                    break;
            }
        }
    }
}
