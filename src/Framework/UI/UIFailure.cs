/*
 * Game-over panel that fills the current score, the history score and the cumulative count from
 * PlayerManager when it opens. It binds both buttons to OnClose, listens for escape and asks
 * Vendor to show interstitial "2". Every way out goes through OnClose, which first pops the view
 * and then resets the game through GameController.
 */
using Framework.UI;

using Game;

namespace Framework.UI
{
    [UIView("UIFailure", "uipanel/uifailure/uifailure", UILayout.PANELLAYOUT)]
    public class UIFailure : UIView
    {
        UITextMeshPro _txt_cumulative;
        UIButton _btn_again;
        UITextMeshPro _txt_history;
        UITextMeshPro _txt_score;
        UIButton _btn_close;

        public override void InitPrototy()
        {
            base.InitPrototy();

            _txt_cumulative = _viewWindow.GetPrototy<UITextMeshPro>("txt_cumulative");
            _btn_again = _viewWindow.GetPrototy<UIButton>("btn_again");
            _txt_history = _viewWindow.GetPrototy<UITextMeshPro>("txt_history");
            _txt_score = _viewWindow.GetPrototy<UITextMeshPro>("txt_score");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
        }

        public override void OnEnter(params object[] parameters)
        {
            _txt_score.text = Player.Score.ToString();

            _txt_history.text = Player.HistoryScore.ToString();

            _txt_cumulative.text = Player.WatermelonNum.ToString();

            // 按钮
            _btn_again.onClick.AddListener(OnClose);

            _btn_close.onClick.AddListener(OnClose);

            // Escape falls to the base OnEscape, which calls OnClose. The base OnClose also
            // removes this listener.
            EventMan.AddListener<EscapeEventArgs>(OnEscape);
            this.Vendor.ShowInterstitial("2");
        }

        public override void OnExit()
        {
        }

        public override void OnInit()
        {
            base.OnInit();
        }

        public override void OnPause()
        {

        }

        public override void OnResume()
        {
        }

        public override void OnClose()
        {
            base.OnClose();
            // The reset runs after the pop, once this panel is off the stack.
            GameCon.OnResetGame();
        }
    }
}
