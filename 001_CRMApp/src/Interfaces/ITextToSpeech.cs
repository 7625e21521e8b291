/*
 * Contract to speak a given piece of text aloud.
 */
namespace CRMApp.Interfaces
{
    public interface ITextToSpeech
    {
        void Speak(string text);
    }
}
