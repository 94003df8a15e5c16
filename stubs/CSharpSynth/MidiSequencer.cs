// Small replacement for the CSharpSynth library (not available); MIDI parsing is handed on to
// NAudio.Midi. Only the members the game calls are here, and nothing is played.
using System.Collections.Generic;
using System.Linq;
using CSharpSynth.Midi;
using CSharpSynth.Synthesis;

namespace CSharpSynth.Sequencer
{
    public class MidiSequencer
    {
        const int DefaultTempo = 500000;

        StreamSynthesizer synth;

        public MidiSequencer(StreamSynthesizer synth)
        {
            this.synth = synth;
        }

        // Merges the tracks into one, ordered by time, with each deltaTime rewritten as the
        // event's absolute time in samples.
        public bool LoadMidi(MidiFile midi, bool unloadUnusedInstruments)
        {
            var timed = new List<(long Tick, MidiEvent Event)>();
            foreach (var track in midi.Tracks)
            {
                long tick = 0;
                foreach (var ev in track.MidiEvents)
                {
                    tick += ev.deltaTime;
                    timed.Add((tick, ev));
                }
            }
            timed = timed.OrderBy(t => t.Tick).ToList();

            long lastTick = 0;
            int tempo = DefaultTempo;
            double microseconds = 0;
            foreach (var (tick, ev) in timed)
            {
                microseconds += (double)(tick - lastTick) * tempo / midi.TicksPerQuarter;
                lastTick = tick;
                ev.deltaTime = (uint)System.Math.Round(microseconds * synth.SampleRate / 1000000.0);
                if (ev.Tempo > 0)
                {
                    tempo = ev.Tempo;
                }
            }
            midi.Tracks = new[] { new MidiTrack { MidiEvents = timed.Select(t => t.Event).ToArray() } };
            return true;
        }
    }
}
