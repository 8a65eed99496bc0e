/*
 * Settings panel with music and sound toggles, privacy and terms links, account details and
 * account cancellation. OnEnter wires six buttons, sets the toggle sprites from the stored Player
 * flags and listens for Escape. When WeChat is bound it also fills in the phone id, name and
 * avatar, then shows an interstitial. The music toggle also starts or stops background music,
 * while the sound toggle only flips its flag and sprite. Cancel unbinds WeChat and resets the
 * account display, or toasts that no account is bound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Game;
using System;


namespace Framework.UI
{
    [UIViewAttribute("UISetting", "uipanel/uisetting/uisetting", UILayout.PANELLAYOUT)]
    public class UISetting : UIView
    {
        UIButton _btn_cancel;
        Image _icon;
        TextMeshProUGUI _txt_phoneid;
        TextMeshProUGUI _txt_gameid;
        TextMeshProUGUI _txt_name;
        UIButton _btn_music;
        UIButton _btn_sound;
        UIButton _btn_user;
        UIButton _btn_privacy;
        UIButton _btn_close;
        public override void InitPrototy()
        {
            base.InitPrototy();
            _btn_cancel = _viewWindow.GetPrototy<UIButton>("btn_cancel");
            _icon = _viewWindow.GetPrototy<Image>("icon");
            _txt_phoneid = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_phoneid");
            _txt_gameid = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_gameid");
            _txt_name = _viewWindow.GetPrototy<TextMeshProUGUI>("txt_name");
            _btn_music = _viewWindow.GetPrototy<UIButton>("btn_music");
            _btn_sound = _viewWindow.GetPrototy<UIButton>("btn_sound");
            _btn_user = _viewWindow.GetPrototy<UIButton>("btn_user");
            _btn_privacy = _viewWindow.GetPrototy<UIButton>("btn_privacy");
            _btn_close = _viewWindow.GetPrototy<UIButton>("btn_close");
        }
        public override void OnEnter(params object[] parameters)
        {
            _btn_close.onClick.AddListener(OnClose);
            _btn_music.onClick.AddListener(OnMusicEvent);
            _btn_privacy.onClick.AddListener(OnPrivacyEvent);
            _btn_sound.onClick.AddListener(OnSoundEvent);
            _btn_user.onClick.AddListener(OnUserEvent);
            _btn_cancel.onClick.AddListener(OnCancelEvent);

            // Runs on entry so both toggle icons match the flags saved from earlier sessions
            // before any click.
            RefreshSprite();

            EventMan.AddListener<EscapeEventArgs>(OnEscape);

            if (Vendor.IsWXBind)
            {
                // Skipped when not bound; the text fields then keep whatever they held before,
                // including values reset by an earlier cancel.
                WXUserInfo userInfo = Vendor.GetWxUserInfo();
                _txt_phoneid.text = string.Format("phoneid: {0}", userInfo.userId);
                _txt_name.text = userInfo.wx_uname;
                SpritesUtill.SetSprite(_icon, userInfo.wx_uavatar);
            }

            Vendor.ShowInterstitial("2");

        }

        void OnMusicEvent()
        {
            // The flag is flipped first; the music call and the sprite below both follow the new
            // value.
            Player.IsOpenMusic = !Player.IsOpenMusic;
            if (Player.IsOpenMusic)
            {
                // The music key is the lowercased enum name, so SoundType.Bgm becomes "bgm".
                SoundMan.PlayBgMusic(SoundType.Bgm.ToString().ToLower());
            }
            else
            {
                SoundMan.StopBGMusic();
            }

            // Sprite names are lowercased AudioSourceType names, so Btn_music_on_01 becomes
            // "btn_music_on_01" in SettingAtlas; this is the same choice RefreshSprite makes.
            SpritesUtill.SetSprite(_btn_music.image, Player.IsOpenMusic ? AudioSourceType.Btn_music_on_01.ToString().ToLower() : AudioSourceType.Btn_music_off_01.ToString().ToLower() 
                , SpritesType.SettingAtlas);
        }

        void OnPrivacyEvent()
        {
            Vendor.OpenPrivacyURL();
        }

        void OnSoundEvent()
        {
            // The sound toggle only changes the flag and its icon; no sound is started or stopped
            // here.
            Player.IsOpenSound = !Player.IsOpenSound;

            SpritesUtill.SetSprite(_btn_sound.image, Player.IsOpenSound ? AudioSourceType.Btn_voice_on_01.ToString().ToLower() : AudioSourceType.Btn_voice_off_01.ToString().ToLower()
                , SpritesType.SettingAtlas);
        }

        void OnUserEvent()
        {
            Vendor.OpenTermsURL();
        }

        void OnCancelEvent()
        {
            // Unbinding is attempted only when an account is bound; otherwise the player is only
            // shown a prompt to bind WeChat.
            if (Vendor.IsWXBind)
            {
                Vendor.WXUnbind();
                UIMan.Toast("账号已成功注销，将在7日内审核", 0);
                // After unbinding, the display goes back to defaults: an empty phone id, the fixed
                // default name and the "npc_a03" icon from SettingAtlas.
                _txt_phoneid.text = "";
                _txt_name.text = "西瓜对对碰";

                SpritesUtill.SetSprite(_icon, "npc_a03", SpritesType.SettingAtlas);
            }
            else
            {
                UIMan.Toast("账号尚未登录，请先绑定微信", 0);
            }

        }
        /// <summary>
        /// Applies the same on/off sprite choice as the two toggle handlers, reading the current
        /// flags without changing them.
        /// </summary>
        void RefreshSprite()
        {
            SpritesUtill.SetSprite(_btn_sound.image, Player.IsOpenSound ? AudioSourceType.Btn_voice_on_01.ToString().ToLower() : AudioSourceType.Btn_voice_off_01.ToString().ToLower()
                , SpritesType.SettingAtlas);
            SpritesUtill.SetSprite(_btn_music.image, Player.IsOpenMusic ? AudioSourceType.Btn_music_on_01.ToString().ToLower() : AudioSourceType.Btn_music_off_01.ToString().ToLower()
                , SpritesType.SettingAtlas);
        }

        void OnEscapeEvent(object obj, IEventArgs args)
        {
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
    }
}
