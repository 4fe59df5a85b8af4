// Stand-in for the device's video player that Vuforia's video playback sample wraps (see README): the
// file must exist, its length is read from the MP4 header, and the position advances with engine time
// while PLAYING.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class VideoPlayerHelper
{
    public enum MediaState { REACHED_END, PAUSED, STOPPED, PLAYING, READY, NOT_READY, ERROR }
    public enum MediaType { ON_TEXTURE, FULLSCREEN, ON_TEXTURE_FULLSCREEN }

    string filename;
    MediaState state = MediaState.NOT_READY;
    float length, position, playStartedAt, playStartedFrom;

    public void SetFilename(string filename) { this.filename = filename; }

    public bool Init() { return true; }

    public bool Deinit() { state = MediaState.NOT_READY; return true; }

    public bool Load(string filename, MediaType requestedType, bool playOnTextureImmediately, float seekPosition)
    {
        this.filename = filename;
        if (!File.Exists(filename)) { state = MediaState.ERROR; return false; }
        length = Mp4Length(File.ReadAllBytes(filename));
        position = Math.Max(0, seekPosition);
        state = MediaState.READY;
        return true;
    }

    public bool Unload() { state = MediaState.NOT_READY; return true; }

    public bool IsPlayableOnTexture() { return true; }

    public MediaState GetStatus() { Advance(); return state; }

    public float GetLength() { return length; }

    public float GetCurrentPosition() { Advance(); return position; }

    // A negative seek position plays on from where the video is.
    public bool Play(bool fullScreen, float seekPosition)
    {
        Advance();
        if (state == MediaState.NOT_READY || state == MediaState.ERROR) return false;
        if (seekPosition >= 0) position = Math.Min(seekPosition, length);
        else if (state == MediaState.REACHED_END) position = 0;
        playStartedAt = Time.time;
        playStartedFrom = position;
        state = MediaState.PLAYING;
        return true;
    }

    public bool Pause()
    {
        Advance();
        if (state != MediaState.PLAYING) return false;
        state = MediaState.PAUSED;
        return true;
    }

    public bool Stop()
    {
        if (state == MediaState.NOT_READY || state == MediaState.ERROR) return false;
        state = MediaState.STOPPED;
        position = 0;
        return true;
    }

    void Advance()
    {
        if (state != MediaState.PLAYING) return;
        position = Math.Min(length, playStartedFrom + Time.time - playStartedAt);
        if (position >= length) state = MediaState.REACHED_END;
    }

    // mvhd (version 0): timescale and duration follow the version, flags and two time stamps.
    static float Mp4Length(byte[] b)
    {
        int at = Encoding.ASCII.GetString(b).IndexOf("mvhd", StringComparison.Ordinal);
        if (at < 0 || at + 24 > b.Length) return 0;
        int body = at + 4;
        if (b[body] != 0) return 0;
        uint timescale = BigEndian(b, body + 12), duration = BigEndian(b, body + 16);
        return timescale == 0 ? 0 : (float)duration / timescale;
    }

    static uint BigEndian(byte[] b, int at) { return (uint)((b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]); }
}
