// Small replacement for the CSharpSynth library (not available); MIDI parsing is handed on to
// NAudio.Midi. Only the members the game calls are here: nothing is synthesized.
namespace CSharpSynth.Synthesis
{
    public class StreamSynthesizer
    {
        public int SampleRate { get; }

        public StreamSynthesizer(int sampleRate, int channels, int bufferSize, int maxPoly)
        {
            SampleRate = sampleRate;
        }
    }

    public static class SynthHelper
    {
        public static float getTimeFromSample(int sampleRate, int sample)
        {
            return (float)sample / sampleRate;
        }
    }
}
