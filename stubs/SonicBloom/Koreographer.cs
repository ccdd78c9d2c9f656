// Stand-in for the Koreographer plug-in (SonicBloom.Koreo), written from its callers: a chart
// (Koreography, read from JSON) and the player that hands each event of a loaded chart to the
// callbacks registered for its track once the music passes the event's sample.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SonicBloom.Koreo
{
    public delegate void KoreographyEventCallback(KoreographyEvent koreoEvent);

    public class KoreographyEvent
    {
        public int startSample;
        public int? payload;

        public bool HasIntPayload() => payload.HasValue;
        public int GetIntValue() => payload ?? 0;
    }

    public class KoreographyTrack
    {
        public string eventID;
        public List<KoreographyEvent> events = new List<KoreographyEvent>();
    }

    public class Koreography
    {
        public List<KoreographyTrack> tracks = new List<KoreographyTrack>();
    }

    public class Koreographer : MonoBehaviour
    {
        readonly List<Koreography> loaded = new List<Koreography>();
        readonly Dictionary<string, KoreographyEventCallback> callbacks = new Dictionary<string, KoreographyEventCallback>();
        int lastSample;

        public AudioSource musicSource;
        public static Koreographer Instance { get; private set; }

        void Awake() => Instance = this;

        public void LoadKoreography(Koreography koreography)
        {
            if (koreography != null)
                loaded.Add(koreography);
        }

        public void RegisterForEvents(string eventID, KoreographyEventCallback callback)
        {
            callbacks.TryGetValue(eventID, out var registered);
            callbacks[eventID] = registered + callback;
        }

        void Update()
        {
            var sample = musicSource.timeSamples;
            foreach (var track in loaded.SelectMany(k => k.tracks))
                if (callbacks.TryGetValue(track.eventID, out var callback))
                    foreach (var koreoEvent in track.events.Where(e => e.startSample > lastSample && e.startSample <= sample))
                        callback(koreoEvent);
            lastSample = sample;
        }
    }
}
