/*
 * Turns microphone speech into free dictation and reports each stage of recognition as text in the
 * main window's text block, the same block the gallery uses for its picture number. Construction
 * only creates the engine; start attaches the default audio device, the dictation grammar and the
 * event handlers, then begins listening continuously until stop cancels it. Each handler
 * overwrites the text block, so it shows only the latest event.
 */
using System;
using System.Speech.Recognition;
using System.Linq;
using System.Windows;

namespace MiraRix
{
    class SpeechToText
    {
        SpeechRecognitionEngine RecognitionEngine;
        MainWindow main;

        public SpeechToText(MainWindow mains)
        {
            main = mains;

            this.RecognitionEngine = new SpeechRecognitionEngine();
            main.textBlock1.Text = "initializing";
        }

        /// <summary>
        /// Returns the first installed recognizer whose extra info has Kinect set to True and whose
        /// culture is en-US, or null when none matches.
        /// </summary>
        private static RecognizerInfo GetKinectRecognizer()
        {
            Func<RecognizerInfo, bool> matchingFunc = r =>
            {
                string value;
                r.AdditionalInfo.TryGetValue("Kinect", out value);
                return
                    "True".Equals(value, StringComparison.InvariantCultureIgnoreCase) && "en-US".Equals(r.Culture.Name, StringComparison.InvariantCultureIgnoreCase);
            };
            return SpeechRecognitionEngine.InstalledRecognizers().Where(matchingFunc).FirstOrDefault();
        }

        public void start()
        {
            this.RecognitionEngine.SetInputToDefaultAudioDevice();
            // Dictation accepts open-ended speech instead of a fixed word list.
            this.RecognitionEngine.LoadGrammar(new DictationGrammar()); 
            main.textBlock1.Text = "loaded grammar.. speak";

            //asignamos al reconocedor su evento de acabar de reconocer una frase, para que revise si ha habido coincidencia
            this.RecognitionEngine.SpeechRecognized += this.RecognitionEngine_SpeechRecognized;
            this.RecognitionEngine.SpeechHypothesized += this.RecognitionEngine_SpeechHypothesized;
            this.RecognitionEngine.SpeechRecognitionRejected += RecognitionEngine_SpeechRecognitionRejected;
            this.RecognitionEngine.SpeechDetected += RecognitionEngine_SpeechDetected;

            //asignamos si el reconocedor siempre va a estar escuchando al micro
            this.RecognitionEngine.RecognizeAsync(RecognizeMode.Multiple);
        }

        public void stop()
        {
            // ends the recognition that start() began, without waiting for the current utterance
            this.RecognitionEngine.RecognizeAsyncCancel();
        }

        private void RecognitionEngine_SpeechDetected(object sender, SpeechDetectedEventArgs e)
        {
            // Seconds is the seconds part of the position, so audio at 1:05 shows 5.
            main.textBlock1.Text = "detected  " + e.AudioPosition.Seconds;
        }

        private void RecognitionEngine_SpeechRecognitionRejected(object sender, SpeechRecognitionRejectedEventArgs e)
        {
            main.textBlock1.Text = "rejected  " + e.Result.Confidence + "   " + e.Result.Text;
        }

        private void RecognitionEngine_SpeechHypothesized(object sender, SpeechHypothesizedEventArgs e)
        {
            main.textBlock1.Text = "hypo  " + e.Result.Confidence + "   " + e.Result.Text;
        }

        //método que se ejecuta cuando el reconocedor ha acabado de detectar
        private void RecognitionEngine_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            // Each word overwrites the text, so only the last one stays: "open the gallery" at
            // confidence 0.8 shows "recognized  0.8   gallery"; a confidence of 0.5 or lower
            // leaves the text unchanged.
            foreach(var word in e.Result.Words)
            {
                if (e.Result.Confidence > 0.5) main.textBlock1.Text = "recognized  " + e.Result.Confidence + "   " + word.Text;
            }
        }
    }
}
