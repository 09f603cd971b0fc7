// Stand-in for the Azure speech SDK (Microsoft.CognitiveServices.Speech): neither the service nor a microphone can be
// had here. A phrase that example/ hears reaches each started recognizer as the service sends it: the speech start,
// the words so far once per word, the whole phrase, the speech end. Key and region are not checked.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.CognitiveServices.Speech
{
    public class SpeechConfig
    {
        public string SpeechRecognitionLanguage { get; set; }
        public static SpeechConfig FromSubscription(string subscriptionKey, string region) => new SpeechConfig();
    }

    public class SessionEventArgs : EventArgs { }

    public class RecognitionEventArgs : SessionEventArgs { }

    public class SpeechRecognitionResult
    {
        public string Text { get; internal set; }
    }

    public class SpeechRecognitionEventArgs : RecognitionEventArgs
    {
        public SpeechRecognitionResult Result { get; internal set; }
    }

    public class SpeechRecognizer
    {
        internal static readonly List<SpeechRecognizer> started = new List<SpeechRecognizer>();

        public event EventHandler<SessionEventArgs> SessionStarted, SessionStopped;
        public event EventHandler<RecognitionEventArgs> SpeechStartDetected, SpeechEndDetected;
        public event EventHandler<SpeechRecognitionEventArgs> Recognizing, Recognized;

        /// <summary>
        /// The config is ignored here; the Azure recognizer built from a config alone listens to
        /// the default microphone in the configured language.
        /// </summary>
        public SpeechRecognizer(SpeechConfig config) { }

        public Task StartContinuousRecognitionAsync()
        {
            started.Add(this);
            SessionStarted?.Invoke(this, new SessionEventArgs());
            return Task.CompletedTask;
        }

        public Task StopContinuousRecognitionAsync()
        {
            started.Remove(this);
            SessionStopped?.Invoke(this, new SessionEventArgs());
            return Task.CompletedTask;
        }

        public static void Hear(string phrase)
        {
            var words = phrase.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            foreach (var r in started.ToArray())
            {
                r.SpeechStartDetected?.Invoke(r, new RecognitionEventArgs());
                for (int i = 1; i <= words.Length; i++)
                    r.Recognizing?.Invoke(r, Result(string.Join(" ", words, 0, i)));
                r.Recognized?.Invoke(r, Result(phrase));
                r.SpeechEndDetected?.Invoke(r, new RecognitionEventArgs());
            }
        }

        static SpeechRecognitionEventArgs Result(string text) => new SpeechRecognitionEventArgs { Result = new SpeechRecognitionResult { Text = text } };
    }
}

// SpeechHandler names this namespace and uses nothing in it; a namespace exists only with a type in it.
namespace Microsoft.CognitiveServices.Speech.Audio
{
    public class AudioConfig { }
}
