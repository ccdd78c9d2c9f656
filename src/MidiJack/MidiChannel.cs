/*
 * Numbers the sixteen MIDI channels from 0 to 15, with All placed at 16, just past the last.
 */
using UnityEngine;

namespace MidiJack
{
    public enum MidiChannel
    {
        Ch1 = 0,
        Ch2 = 1,
        Ch3 = 2,
        Ch4 = 3,
        Ch5 = 4,
        Ch6 = 5,
        Ch7 = 6,
        Ch8 = 7,
        Ch9 = 8,
        Ch10 = 9,
        Ch11 = 10,
        Ch12 = 11,
        Ch13 = 12,
        Ch14 = 13,
        Ch15 = 14,
        Ch16 = 15,
        All = 16
    }
}
