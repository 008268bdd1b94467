/*
 * Carries a single on/off flag for AI skills; the flag stays settable after construction.
 */
namespace Evtavo.Messages;

public class AISkillsEnabledChangedMessage
{
    private bool _isEnabled;

    public bool IsEnabled
    {
        get => _isEnabled;
        set => _isEnabled = value;
    }

    public AISkillsEnabledChangedMessage(bool isEnabled)
    {
        IsEnabled = isEnabled;
    }
}
