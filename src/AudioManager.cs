/*
 * Plays music and sound effects through AudioSource components added to one scene object, and
 * keeps the volume and on/off settings in PlayerPrefs. GetSingel builds the single instance
 * lazily, and its Init looks up "GameMainObj", creates the source cache and loads the saved
 * settings, so playback needs that object to exist at the first call. PlaySound creates one
 * AudioSource per file name on first use and caches it. The loop flag set at play time decides
 * whether later refreshes treat that source as music or as a sound effect. The property setters go
 * through UpdateMusic, which pushes settings onto looping sources and writes all four settings
 * back to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager
{
    /// <summary>
    /// Single shared instance, created on the first GetSingel call and not replaced afterward, even
    /// after Destory.
    /// </summary>
    private static AudioManager g_Mgr = null;

    /// <summary>
    /// Cache keyed by the file name PlaySound used, after the background swap. Each entry is a
    /// separate component on m_objAudio, and the map is null after Destory.
    /// </summary>
    private Dictionary<string, AudioSource> m_mapAudioSource = null; // 音源音效声源
    /// <summary>
    /// Prefix inside a Resources folder, so "BGM1" loads from Audio/BGM1.
    /// </summary>
    private string m_strPath = "Audio/";
    /// <summary>
    /// Background track that PlaySound last picked for "BGM1". StopSound uses it to stop whichever
    /// of BGM1 or BGM2 is actually playing.
    /// </summary>
    private string m_strBGMName = "BGM1"; // 实际播放的背景音乐

    /// <summary>
    /// Owner of every created AudioSource. It stays null if "GameMainObj" was missing during Init,
    /// and because Init runs only once, no source can then be created.
    /// </summary>
    private GameObject m_objAudio = null; // 挂载对象

    //! 音乐音量
    private float m_fMusicVal = 0.3f;
    /// <summary>
    /// Setting the music volume reapplies it to every looping source, unless music is off, and
    /// saves all four settings.
    /// </summary>
    public float itfMusicVal
    {
        get{return m_fMusicVal;}
        set
        {
            m_fMusicVal = value;
            UpdateMusic();
        }
    }

    //! 音效音量
    private float m_fSoundVal = 1.0f;
    /// <summary>
    /// Setting this calls UpdateMusic, which only touches looping sources, so cached effect sources
    /// take the new volume the next time PlaySound plays them. The value is still saved.
    /// </summary>
    public float itfSoundVal
    {
        get{return m_fSoundVal;}
        set
        {
            m_fSoundVal = value;
            UpdateMusic();
        }
    }

    //! 启动音乐
    private bool m_bEnableMusic = true;
    /// <summary>
    /// Turning music off sets looping sources to volume 0 rather than stopping them, so turning it
    /// back on makes them audible again at m_fMusicVal.
    /// </summary>
    public bool itfEnableMusic
    {
        get{return m_bEnableMusic;}
        set
        {
            m_bEnableMusic = value;
            UpdateMusic();
        }
    }

    //! 启动音效
    private bool m_bEnableSound = true;
    /// <summary>
    /// Like the volume setter, this runs UpdateMusic and saves. Stopping effects that are already
    /// playing happens only in UpdateSound.
    /// </summary>
    public bool itfEnableSound
    {
        get{return m_bEnableSound;}
        set
        {
            m_bEnableSound = value;
            UpdateMusic();
        }
    }

    public static AudioManager GetSingel()
    {
        if (g_Mgr == null)
        {
            g_Mgr = new AudioManager();
            // Init runs right after construction, so the object lookup and the PlayerPrefs load
            // happen exactly once.
            g_Mgr.Init();
        }
        return g_Mgr;
    }
    
    private void Init()
    {
        // GameObject.Find only finds active objects, so GameMainObj must be active when the
        // manager is first requested.
        GameObject objAudio = GameObject.Find("GameMainObj");
        if( objAudio != null )
        {
            m_objAudio = objAudio;
        }

        if( m_mapAudioSource == null )
        {
            m_mapAudioSource = new Dictionary<string, AudioSource>(); 
        }

        // 读取本地保存的播放设置
        LoadPlayerPrefs();
    }

    //////////////////////////////////////////////////////////////////////////
    //! 加载本地保存数据
    private void LoadPlayerPrefs()
    {
        // The current field values serve as defaults, so on a first run with no saved keys the
        // values 0.3, 1.0, true and true are kept.
        m_fMusicVal     = PlayerPrefs.GetFloat("MusicVal", m_fMusicVal);
        m_fSoundVal     = PlayerPrefs.GetFloat("SoundVal", m_fSoundVal);
        // Booleans are stored as ints. Only a stored 1 reads back as true; any other number reads
        // as false.
        m_bEnableMusic  = (PlayerPrefs.GetInt("MusicEnable", m_bEnableMusic ? 1 : 0) == 1) ? true : false;
        m_bEnableSound  = (PlayerPrefs.GetInt("SounEnable", m_bEnableSound ? 1 : 0) == 1) ? true : false;
    }

    /// <summary>
    /// 记录当前播放动作
    /// </summary>
    private void SavePlayerPrefs()
    {
        // These keys must match the ones read in LoadPlayerPrefs character for character, or the
        // saved values would never load.
        PlayerPrefs.SetFloat("MusicVal", m_fMusicVal);
        PlayerPrefs.SetFloat("SoundVal", m_fSoundVal);
        PlayerPrefs.SetInt("MusicEnable", m_bEnableMusic ? 1 : 0 );
        PlayerPrefs.SetInt("SounEnable", m_bEnableSound ? 1 : 0 );
    }
    //////////////////////////////////////////////////////////////////////////
	
	// 刷新背景音乐状态
	public void UpdateMusic()
	{
		// A source counts as music only while its loop flag is true, as last set by PlaySound.
		if( m_mapAudioSource != null )
		{
			foreach( KeyValuePair<string, AudioSource> pair in m_mapAudioSource )
			{
				if( pair.Value.loop )
				{
					if( m_bEnableMusic == false)
					{
						pair.Value.volume = 0.0f;
					}
					else
					{
						pair.Value.volume = m_fMusicVal;
					}
				}
			}
		}

        // 保存当前播放动作
        SavePlayerPrefs();
    }
	
	// 刷新音效开启状态
	public void UpdateSound()
	{
		// Unlike UpdateMusic, a disabled effect setting stops non-looping sources instead of
		// muting them, and nothing is saved here.
		if( m_mapAudioSource != null )
		{
			foreach( KeyValuePair<string, AudioSource> pair in m_mapAudioSource )
			{
				if( pair.Value.loop == false )
				{
					if( m_bEnableSound == false)
					{
						pair.Value.Stop();
					}
					else
					{
						pair.Value.volume = m_fSoundVal;
					}
				}
			}
		}
	}

    //! ------------------------------------------------------------------------
    //! @brief: 创建一个声音
    //! @param:
    //! strFileName : 文件路径名
    //! ------------------------------------------------------------------------
    private AudioClip CreateAudioClip(string strFileName)
    {
        // Resources.Load yields null when no asset exists at Audio/<name> or the asset is not an
        // AudioClip, and that null is passed on.
        if( !string.IsNullOrEmpty(strFileName) )
        {
            AudioClip objClip = Resources.Load(m_strPath + strFileName) as AudioClip;
            if( objClip != null  )
            {
                return objClip;
            }
        }
        return null;
    }

    //! ------------------------------------------------------------------------
    //! @brief: 创建一个声音源
    //! @param:
    //! strFileName : 文件路径名
    //! ------------------------------------------------------------------------
    private AudioSource CreateAudioSource(string strFileName)
    {
        // Returns null when the name is empty, when GameMainObj was not found, or when the clip
        // fails to load. PlaySound then plays nothing and caches nothing.
        if( !string.IsNullOrEmpty(strFileName) && m_objAudio != null )
        {
            AudioClip objClip = CreateAudioClip(strFileName);
            if( objClip != null )
            {
                // Each new file adds another AudioSource component to the same object, so
                // components accumulate there for the manager's lifetime.
                AudioSource objAudioSource = m_objAudio.AddComponent<AudioSource>();
                if( objAudioSource != null )
                {
                    objAudioSource.clip = objClip;           
                    objAudioSource.pitch = 1.0f;
                    objAudioSource.playOnAwake = false;
                    // A panLevel of 0 keeps the source fully 2D, so its loudness does not depend
                    // on the listener's position.
                    objAudioSource.panLevel = 0.0f;
                    return objAudioSource;
                }
            }
        }
        return null;
    }
    //! ------------------------------------------------------------------------
    //! @brief: 获得一个声音源
    //! @param:
    //! strFileName : 文件路径名
    //! ------------------------------------------------------------------------
    private AudioSource GetAudioSource(string strFileName)
    {
        if( m_mapAudioSource != null )
        {
            AudioSource objSource = null;
            if( m_mapAudioSource.TryGetValue(strFileName, out objSource) )
            {
                return objSource;
            }
        }
        return null;
    }

    //! ------------------------------------------------------------------------
    //! @brief: 播放声音
    //! @param:
    //! strFileName : 文件路径名
    //! bLoop       : 循环标志
    //! ------------------------------------------------------------------------
    public void PlaySound( string strFileName , bool bLoop )
    {
        // 随机播放背景音乐
        if( strFileName.CompareTo("BGM1") == 0 )
        {
            // With integer arguments, Random.Range excludes the upper bound, so nIndex is 1 or 2
            // and each of BGM1 and BGM2 is picked about half the time.
            int nIndex = UnityEngine.Random.Range(1,3);
            if( nIndex == 2 )
            {
                strFileName = "BGM2";
            }
            // Stored even when BGM1 stays, so that StopSound can map "BGM1" back to the track
            // actually chosen.
            m_strBGMName = strFileName;
        }

        if( !string.IsNullOrEmpty(strFileName) )
        {
            // Effects are skipped entirely while sounds are off. Looping tracks still start while
            // music is off, only muted, so enabling music later makes them audible.
            if( !m_bEnableSound && !bLoop )
            {
                return ;
            }
            // 从缓存中获得一个音源
            AudioSource objAudioSource = null;
            // The first play of a name creates and caches its source. A failed creation is not
            // cached, so the load is tried again on the next call.
            if( !IsSoundExits(strFileName) )
            {
                objAudioSource = CreateAudioSource(strFileName); 
                if( objAudioSource != null )
                {
                    m_mapAudioSource.Add(strFileName, objAudioSource);
                }
            }
            else
            {
               objAudioSource = GetAudioSource(strFileName);
            }

            if( objAudioSource != null )
            {
                // Loop is reassigned on every call, so a file played once with bLoop true and once
                // with false moves between the music and effect groups.
                objAudioSource.loop = bLoop;
                if( bLoop )
                {
                    if( m_bEnableMusic == false)
                    {
                        objAudioSource.volume = 0.0f;
                    }
                    else
                    {
                        objAudioSource.volume = m_fMusicVal;
                    }
                }
                else
                {
                    objAudioSource.volume = m_fSoundVal;
                }
                // Each file has only one source, so playing a file that is already sounding
                // restarts its clip from the beginning.
                objAudioSource.Play();
            }
        }
    }
    //! ------------------------------------------------------------------------
    //! @brief: 停止当前播放的声音
    //! ------------------------------------------------------------------------
    public void StopAllSound()
    {
        if( m_mapAudioSource != null )
        {
            foreach( KeyValuePair<string, AudioSource> pair in m_mapAudioSource )
            {
                pair.Value.Stop();
            }
        }
    }

    //! ------------------------------------------------------------------------
    //! @brief: 停止当前播循环放的声音
    //! ------------------------------------------------------------------------
    public void StopAllLoopSound()
    {
        if( m_mapAudioSource != null )
        {
            foreach( KeyValuePair<string, AudioSource> pair in m_mapAudioSource )
            {
                // Only looping background tracks are stopped; effects keep playing.
                if( pair.Value.loop )
                {
                    pair.Value.Stop();
                }
            }
        }
    }

    //! ------------------------------------------------------------------------
    //! @brief: 停止当前play正在播放的音源
    //! @param: 文件路径名
    //! ------------------------------------------------------------------------
    public void StopSound(string strFileName)
    {   
        // "BGM1" stands for the background track that PlaySound actually picked.
        if( strFileName == "BGM1" )
        {
            strFileName = m_strBGMName;
        }
        if( m_mapAudioSource != null )
        {           
            foreach( KeyValuePair<string, AudioSource> pair in m_mapAudioSource )
            {
                // Compares the clip's asset name, not the dictionary key, and stops only the first
                // source that matches.
                if( pair.Value.clip.name == strFileName )
                {
                    pair.Value.Stop();
                    break;
                }
            }
        }
    }

    //! ------------------------------------------------------------------------
    //! @brief: 当前音源是否存在
    //! @param: 文件路径名
    //! ------------------------------------------------------------------------
    public bool IsSoundExits(string strFileName)
    {
        if( m_mapAudioSource != null )
        {           
            // The key is the name used at play time, so "BGM1" may report false when only BGM2 was
            // chosen and cached.
            return m_mapAudioSource.ContainsKey(strFileName);
        }
        return false;
    }

    //! ------------------------------------------------------------------------
    //! @brief: 音源音效管理器销毁
    //! ------------------------------------------------------------------------
    public void Destory()
    {   
        // Only the first call does any work: it saves settings, stops and forgets all sources, but
        // leaves the AudioSource components attached to m_objAudio.
        if( m_mapAudioSource != null )
        {           
            // 保存当前播放动作
            SavePlayerPrefs();
        
            StopAllSound();
            m_mapAudioSource.Clear();
            m_mapAudioSource = null;
        }
    }
}
