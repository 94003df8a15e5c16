// Small replacement for the CSharpSynth library (not available); MIDI parsing is handed on to
// NAudio.Midi. Only the members the game calls are here.
using System.Linq;
using NAudio.Midi;

namespace CSharpSynth.Midi
{
    public static class MidiHelper
    {
        public enum MidiChannelEvent
        {
            None,
            Note_On,
            Note_Off
        }
    }

    public class MidiEvent
    {
        public MidiHelper.MidiChannelEvent midiChannelEvent;
        public byte parameter1;
        // Delta ticks as read from the file; absolute samples once a sequencer has loaded it.
        public uint deltaTime;
        // Microseconds per quarter note for tempo events, otherwise 0.
        internal int Tempo;
    }

    public class MidiTrack
    {
        public MidiEvent[] MidiEvents { get; internal set; }
    }

    public class MidiFile
    {
        public MidiTrack[] Tracks { get; internal set; }
        internal int TicksPerQuarter { get; }

        public MidiFile(string fileName)
        {
            var file = new NAudio.Midi.MidiFile(UnityEngine.Application.streamingAssetsPath + "/" + fileName, false);
            TicksPerQuarter = file.DeltaTicksPerQuarterNote;
            Tracks = file.Events.Select(events => new MidiTrack { MidiEvents = events.Select(Convert).ToArray() }).ToArray();
        }

        static MidiEvent Convert(NAudio.Midi.MidiEvent source)
        {
            var ev = new MidiEvent { deltaTime = (uint)source.DeltaTime };
            if (source is NoteEvent note)
            {
                ev.parameter1 = (byte)note.NoteNumber;
            }
            if (source is TempoEvent tempo)
            {
                ev.Tempo = tempo.MicrosecondsPerQuarterNote;
            }
            if (NAudio.Midi.MidiEvent.IsNoteOn(source))
            {
                ev.midiChannelEvent = MidiHelper.MidiChannelEvent.Note_On;
            }
            else if (NAudio.Midi.MidiEvent.IsNoteOff(source))
            {
                ev.midiChannelEvent = MidiHelper.MidiChannelEvent.Note_Off;
            }
            return ev;
        }
    }
}
