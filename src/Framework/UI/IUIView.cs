/*
 * UI view lifecycle contract (init, enter with parameters, exit, pause, resume and an escape
 * handler taking a sender and event args), plus layout and rules-text enums.
 */
namespace Framework.UI
{
    public interface IUIView
    {
        void OnInit();
        void OnEnter(params object[] parameters);
        void OnExit();
        void OnPause();
        void OnResume();
        void OnEscape(object obj, IEventArgs args);
    }

    public enum UILayout
    {
        WINDOWLAYOUT = 0,
        PANELLAYOUT = 1,
    }

    public enum UIRulesType
    {
        ActivityRules = 0,
        CashoutInstructions = 1,
    }
}
