/// <summary>
/// Sound contract. Called through ISound, PlayBgMusic loops by default, while a SoundManager
/// reference uses that class's default of false.
/// </summary>
public interface ISound
{
    void PlayBgMusic(string path, float volume = 1f, bool isLoop = true);
    void PlaySound(string path, float volume = 1f, bool isLoop = false);
    void ChangeAllSoundVolume(float volume);
    void ChangeBgMusicVolume(float volume);
    void StopAllSound();
    void PauseAllSound();
    void PlayAllSound();
}
