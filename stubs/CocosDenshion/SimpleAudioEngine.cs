// Stand-in for the cocos2d engine's audio (CocosDenshion): a sound device that plays nothing but
// keeps its state, the volumes and whether background music is playing.
namespace CocosDenshion
{
    public class SimpleAudioEngine
    {
        static readonly SimpleAudioEngine shared = new SimpleAudioEngine();
        string music;
        bool musicPlaying;
        float effectsVolume = 1, musicVolume = 1;

        public static SimpleAudioEngine sharedEngine()
        {
            return shared;
        }

        public void setEffectsVolume(float volume)
        {
            effectsVolume = volume;
        }

        public void setBackgroundMusicVolume(float volume)
        {
            musicVolume = volume;
        }

        public void playBackgroundMusic(string path, bool loop)
        {
            music = path;
            musicPlaying = true;
        }

        public void pauseBackgroundMusic()
        {
            musicPlaying = false;
        }

        public void resumeBackgroundMusic()
        {
            musicPlaying = music != null;
        }

        public bool isBackgroundMusicPlaying()
        {
            return musicPlaying;
        }

        public void preloadEffect(string path) { }

        public void playEffect(string path) { }
    }
}
