using UnityEngine;
using System.Collections;

/// <summary>
/// Sound effects and background music: one source for the effects, one looping source for the
/// music, whose volume fades between tracks. Clips are Resources/Audio/<Audio> and
/// Resources/Music/<Music>.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
	protected AudioSource m_effectSource;
	protected AudioSource m_musicSource;
	protected string m_currentMusic = string.Empty;
	// whether the music is wanted on; the fade of the last request is running
	protected bool m_musicOn = false;
	protected IEnumerator m_musicFade = null;

	protected override void init()
	{
		DontDestroyOnLoad(gameObject);
		m_effectSource = gameObject.AddComponent<AudioSource>();
		m_musicSource = gameObject.AddComponent<AudioSource>();
		m_musicSource.loop = true;
	}

	//name of the music on, empty when none
	public string CurrentMusic
	{
		get { return m_musicOn ? m_currentMusic : string.Empty; }
	}

	public void PlaySoundEffect(Audio _audio)
	{
		AudioClip _clip = Resources.Load<AudioClip>("Audio/" + _audio.ToString());
		if(_clip != null)
			m_effectSource.PlayOneShot(_clip);
	}

	//fade the playing music out and the new one in; nothing when it is already on
	public void ChangeBGM(Music _music, float _fadeOutTime, float _fadeInTime)
	{
		if(m_musicOn && m_currentMusic == _music.ToString())
			return;

		m_currentMusic = _music.ToString();
		m_musicOn = true;
		startMusicFade(changeMusic(Resources.Load<AudioClip>("Music/" + m_currentMusic), _fadeOutTime, _fadeInTime));
	}

	//play the current music again
	public void PlayBGM(bool _fade, float _time)
	{
		if(m_musicOn || m_musicSource.clip == null)
			return;

		m_musicOn = true;
		if(!m_musicSource.isPlaying)
		{
			m_musicSource.volume = 0f;
			m_musicSource.Play();
		}
		startMusicFade(fadeMusic(1f, _fade ? _time : 0f));
	}

	public void StopBGM(bool _fade, float _time)
	{
		if(!m_musicOn)
			return;

		m_musicOn = false;
		startMusicFade(stopMusic(_fade ? _time : 0f));
	}

	protected void startMusicFade(IEnumerator _fade)
	{
		if(m_musicFade != null)
			StopCoroutine(m_musicFade);
		m_musicFade = _fade;
		StartCoroutine(_fade);
	}

	protected IEnumerator changeMusic(AudioClip _clip, float _fadeOutTime, float _fadeInTime)
	{
		if(m_musicSource.isPlaying)
			yield return fadeMusic(0f, _fadeOutTime);

		m_musicSource.volume = 0f;
		m_musicSource.clip = _clip;
		m_musicSource.Play();
		yield return fadeMusic(1f, _fadeInTime);
	}

	protected IEnumerator stopMusic(float _time)
	{
		yield return fadeMusic(0f, _time);
		m_musicSource.Stop();
	}

	// Real time, so a paused game (time scale 0) still fades.
	protected IEnumerator fadeMusic(float _volume, float _time)
	{
		float _from = m_musicSource.volume;
		for(float t = 0f; t < _time; t += Time.unscaledDeltaTime)
		{
			m_musicSource.volume = Mathf.Lerp(_from, _volume, t / _time);
			yield return null;
		}
		m_musicSource.volume = _volume;
	}
}
