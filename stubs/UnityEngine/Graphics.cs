// Stand-ins for UnityEngine.Animation, AnimationClip and SpriteRenderer: nothing is drawn; a played
// animation prints a line.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class Animation : Component
    {
        readonly List<AnimationClip> clips = new List<AnimationClip>();

        public AnimationClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public AnimationClip GetClip(string clipName)
        {
            return clips.Find(found => found.name == clipName);
        }

        /// <summary>
        /// The given clip is dropped for a new empty one named newName; Unity stores the given clip
        /// under that name.
        /// </summary>
        public void AddClip(AnimationClip added, string newName)
        {
            clips.Add(new AnimationClip { name = newName });
        }

        public bool Play()
        {
            isPlaying = clip != null;
            if (isPlaying)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] animation {1}: {2}", Time.time, name, clip.name));
            }
            return isPlaying;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class SpriteRenderer : Component
    {
        public Bounds bounds { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; }
    }
}
