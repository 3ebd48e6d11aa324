// Stand-in for PixelCrushers.DialogueSystem.DisplaySettings (Dialogue System): the controller's
// display settings; only the subtitle continue-button mode is kept. Lines always wait for a
// continue here, whatever the mode.
namespace PixelCrushers.DialogueSystem
{
    public class DisplaySettings
    {
        public SubtitleSettings subtitleSettings = new SubtitleSettings();

        public class SubtitleSettings
        {
            public enum ContinueButtonMode
            {
                Never,
                Always,
            }

            public ContinueButtonMode continueButton;
        }
    }
}
