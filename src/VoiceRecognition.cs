using Microsoft.Kinect;

namespace MiraRix
{
    /// <summary>
    /// Turns the speech recognizer on and off for Controler.voiceCommand. The recognizer shows what
    /// it hears in textBlock1.
    /// </summary>
    class VoiceRecognition
    {
        private MainWindow main;

        private SpeechToText speech;

        public VoiceRecognition(KinectSensor sensor, MainWindow main, Controler controler)
        {
            this.main = main;
        }

        public void init_voiceRecognition()
        {
            speech = new SpeechToText(main);
        }

        public void start_voiceRecognition()
        {
            speech.start();
        }

        public void stop_voiceRecognition()
        {
            speech.stop();
        }
    }
}
