// Stands in for MobileMovieTexture (namespace MMT), the plug-in that plays an Ogg Theora movie onto a material.
// This build has no video decoder: it plays nothing. Like the plug-in it starts playing on Start when
// playAutomatically is set (LogoControl subscribes to onFinished and never calls Play), and a movie that is
// playing reports itself finished on its next Update, so the callers' flow goes on as after the movie's end.

using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public delegate void OnFinished(MobileMovieTexture sender);

        public event OnFinished onFinished;

        public bool playAutomatically = true;

        private bool isPlaying;

        void Start()
        {
            if (playAutomatically)
            {
                Play();
            }
        }

        void Update()
        {
            if (isPlaying)
            {
                isPlaying = false;
                if (onFinished != null)
                {
                    onFinished(this);
                }
            }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
