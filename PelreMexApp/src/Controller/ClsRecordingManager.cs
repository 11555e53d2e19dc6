using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelreMex.App.Controller.AudioRenderLibrary;
using PelreMex.App.Controller.ParameterLibrary;
using System.Windows;

namespace PelreMex.App.Controller
{
  /// <summary>
  /// 録音管理クラス
  /// </summary>
  public class ClsRecordingManager
  {
    #region Delegate
    /// <summary>
    /// 録音デリゲート
    /// </summary>
    /// <param name="sender">送信オブジェクト</param>
    /// <param name="e">RecordingManagerAudioRenderパラメータイベントデータ</param>
    public delegate void RecordingManagerAudioRenderHandlerDelegate(object sender, ClsAudioRenderParameter e);

    /// <summary>
    /// 録音デリゲート
    /// </summary>
    /// <param name="sender">送信オブジェクト</param>
    /// <param name="e">RecordingFileSaveパラメータイベントデータ</param>
    public delegate void RecordingManagerFileSaveHandlerDelegate(object sender, ClsFileSaveParameter e);
    #endregion

    #region Event
    /// <summary>
    /// 音声受信の接続異常発生を検知するイベント
    /// </summary>
    public event RecordingManagerAudioRenderHandlerDelegate ReceiveErrorNotifyHandler;

    /// <summary>
    /// 一定時間ほとんどデータを受け取らなかった事を検知するイベント
    /// </summary>
    public event RecordingManagerAudioRenderHandlerDelegate ConnectNotifyHandler;

    /// <summary>
    /// 録音受付確認情報を通知するイベント
    /// </summary>
    public event RecordingManagerFileSaveHandlerDelegate StatusNotifyHandler;
    #endregion

    #region Attribute
    /// <summary>
    /// ターゲットフォーム
    /// </summary>
    private Window mTargetForm;
  
    /// <summary>
    /// 音声録音クラスのリスト（複数端末の同時録音対応の見込み）
    /// </summary>
    private List<ClsAudioRender> mAudioRenderList;

    /// <summary>
    /// 録音データを保存するフォルダの絶対パス
    /// </summary>
    private string mRecordingDataFolderPath;
    #endregion

    #region Operation
    /// <summary>
    /// コンストラクター
    /// </summary>
    public ClsRecordingManager()
    {
      mTargetForm = null;
      mAudioRenderList = new List<ClsAudioRender>();
      mRecordingDataFolderPath = string.Empty;
    }

    /// <summary>
    /// デストラクター
    /// </summary>
    ~ClsRecordingManager()
    { }

    /// <summary>
    /// AudioRenderから受信した音声受信の接続異常発生を受信するハンドラー
    /// </summary>
    /// <param name="sender">送信オブジェクト</param>
    /// <param name="e">AudioRenderパラメータイベントデータ</param>
    private void AudioRenderConnectNotifyHandler(object sender, ClsAudioRenderParameter e)
    {
      if ((e.Parameter == ClsAudioRenderParameter.ParameterKindEnum.eConnectStatus) &&
          (ConnectNotifyHandler != null))
      {
        ConnectNotifyHandler(sender, e);
      }
    }

    /// <summary>
    /// AudioRenderから受信した一定時間ほとんどデータを受け取らなかった事を受信するハンドラー
    /// </summary>
    /// <param name="sender">送信オブジェクト</param>
    /// <param name="e">AudioRenderパラメータイベントデータ</param>
    private void AudioRenderReceiveErrorNotifyHandler(object sender, ClsAudioRenderParameter e)
    {
      if ((e.Parameter == ClsAudioRenderParameter.ParameterKindEnum.eAudioRenderRecvErrorReport) &&
          (ReceiveErrorNotifyHandler != null))
      {
        ReceiveErrorNotifyHandler(sender, e);
      }
    }

    /// <summary>
    /// FileSaveから受信した録音受付確認情報を受信するハンドラー
    /// </summary>
    /// <param name="sender">送信オブジェクト</param>
    /// <param name="e">FileSaveパラメータイベントデータ</param>
    private void AudioRenderStatusNotifyHandler(object sender, ClsFileSaveParameter e)
    {
      if ((e.Parameter == ClsFileSaveParameter.ParameterKindEnum.eStatusReport) &&
          (StatusNotifyHandler != null))
      {
        StatusNotifyHandler(sender, e);
      }
    }

    /// <summary>
    /// 指定した端末の録音を停止する処理
    /// </summary>
    /// <param name="stnno">端末番号</param>
    /// <returns>true : エラーコードを返却しない</returns>
    private bool StopAudioRender(string stnno)
    {
      lock (mAudioRenderList)
      {
        int i;
        for (i = 0; i < mAudioRenderList.Count; i++)
        {
          // Matches the terminal number with ordinal CompareTo equality; only the first match is
          // stopped.
          if (mAudioRenderList[i].AudioRenderProperty.StnNo.CompareTo(stnno) == 0)
          {
            mAudioRenderList[i].stop();
            // The loop breaks straight after Remove, so the shifted index is never used.
            mAudioRenderList.Remove(mAudioRenderList[i]);
            break;
          }
        }
      }
      // Always returns true, even when no recorder matched stnno.
      return true;
    }

    /// <summary>
    /// RecordingManagerを開く
    /// </summary>
    /// <param name="targetform">親フォーム</param>
    /// <returns>true:エラーコードを返却しない</returns>
    public bool open(Window targetform)
    {
      mTargetForm = targetform;
      return true;
    }

    /// <summary>
    /// RecordingManagerを閉じる
    /// </summary>
    /// <returns>true:エラーコードを返却しない</returns>
    public bool close()
    {
      // Closing stops every recorder; mTargetForm is still set afterwards.
      stop();
      return true;
    }

    /// <summary>
    /// 録音開始
    /// </summary>
    /// <param name="audiorenderproperty">音声受信設定情報</param>
    /// <returns>true:エラーコードを返却しない</returns>
    public bool start(ClsAudioRenderProperty audiorenderproperty)
    {
      var audiorender = new ClsAudioRender();

      lock (mAudioRenderList)
      {
        // Any recorder already running for this terminal is stopped first under the same lock, so
        // each terminal has at most one recorder in the list.
        StopAudioRender(audiorenderproperty.StnNo);
        // The recorder is added and started while the lock is held, so a concurrent stop or folder
        // change cannot miss it.
        mAudioRenderList.Add(audiorender);

        // The recorder takes the current folder here; later changes reach it through
        // setRecordingDataFolderPath.
        audiorender.RecordingDataFolderPath = mRecordingDataFolderPath;
        audiorender.ConnectNotifyHandler += AudioRenderConnectNotifyHandler;
        audiorender.ReceiveErrorNotifyHandler += AudioRenderReceiveErrorNotifyHandler;
        audiorender.StatusNotifyHandler += AudioRenderStatusNotifyHandler;
        // A copy of the settings is passed so that later changes by the caller do not affect the
        // running recorder.
        audiorender.start(mTargetForm, new ClsAudioRenderProperty(audiorenderproperty));
      }
      return true;
    }

    /// <summary>
    /// 録音停止
    /// </summary>
    /// <param name="stnno">停止する端末番号</param>
    public bool stop(string stnno)
    {
      StopAudioRender(stnno);

      return true;
    }

    /// <summary>
    /// 録音停止
    /// </summary>
    /// <returns>true:エラーコードを返却しない</returns>
    public bool stop()
    {
      lock (mAudioRenderList)
      {
        for (int i = 0; i < mAudioRenderList.Count; i++)
        {
          mAudioRenderList[i].stop();
        }
        // The list is cleared only after every recorder has been stopped.
        mAudioRenderList.Clear();
      }
      return true;
    }

    /// <summary>
    /// 録音データを保存するフォルダの絶対パスを設定する処理
    /// </summary>
    /// <param name="path">録音データを保存するフォルダの絶対パス</param>
    /// <returns>true:エラーコードを返却しない</returns>
    public bool setRecordingDataFolderPath(string path)
    {
      lock (mAudioRenderList)
      {
        int i;
        // The path is stored under the same lock, so a recorder started at the same time gets
        // either the old path or the new one, and no recorder in the list misses the update.
        mRecordingDataFolderPath = path;
        for (i = 0; i < mAudioRenderList.Count; i++)
        {
          mAudioRenderList[i].RecordingDataFolderPath = mRecordingDataFolderPath;
        }
      }      
      return true;
    }
    #endregion
  }
}
