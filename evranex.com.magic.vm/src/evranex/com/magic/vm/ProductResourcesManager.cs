using System;
using System.IO;
using System.Windows.Media;
using NAudio.Wave;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The files the user makes in a book (voice recordings on its pages), kept in the AnnotationFilesData table and
    /// synced with the server, and the answers to the reader's requests about them. The reader sends JSON with the
    /// table's column names, "responseFunction" (the script function that gets the answer) and, to play, "action".
    /// </summary>
    public class ProductResourcesManager
    {
        public static ProductResourcesManager Instance { get; } = new ProductResourcesManager();

        private const string COLUMNS = "userID, productID, objectID, transactionID, pageTitle, fileDownloadPath, fileLocalPath, fileChecksum, actionType, resourceType, isDirty";
        private MediaPlayer _objPlayer;
        private JObject _objRecordingRequest;

        public event EventHandler<ReaderResponseEventArgs> InvokeReaderMethodWithProductResourceData;

        /// <summary>
        /// Raised when the reader may go on: after a recording is saved, or once its resources are synced (to close).
        /// </summary>
        public event EventHandler<MReadBrowserEventArgs> UnblockUI;

        private ProductResourcesManager()
        {
            AudioManager.Instance.RecordingSaved += OnRecordingSaved;
        }

        public void StartRecording(string strJSON)
        {
            AudioManager.Instance.StartRecording();
            Respond(JObject.Parse(strJSON), true);
        }

        /// <summary>
        /// Stops recording; the saved recording becomes the resource {"productID", "objectID", "pageTitle", "resourceType"}.
        /// </summary>
        public void StopRecording(string strJSON)
        {
            _objRecordingRequest = JObject.Parse(strJSON);
            AudioManager.Instance.StopRecording();
        }

        private void OnRecordingSaved(object sender, EventArgs e)
        {
            if (_objRecordingRequest == null)
                return; // a recording made in the recorder view, not for the reader
            JObject objRequest = _objRecordingRequest;
            _objRecordingRequest = null;
            AudioManager.Instance.Attach();
            LocalDatabase.Execute("insert or replace into AnnotationFilesData (" + COLUMNS + ") values (@userID, @productID, @objectID, @transactionID, @pageTitle, null, @fileLocalPath, null, 'ADD', @resourceType, 'true')",
                "@userID", LoginVM.Instance.UserInfo.LoginID, "@productID", (string)objRequest["productID"], "@objectID", (string)objRequest["objectID"],
                "@transactionID", Guid.NewGuid().ToString(), "@pageTitle", (string)objRequest["pageTitle"] ?? string.Empty,
                "@fileLocalPath", AudioManager.Instance.AudioPath, "@resourceType", (string)objRequest["resourceType"]);
            Respond(objRequest, AudioManager.Instance.AudioPath);
            UnblockUI?.Invoke(this, new MReadBrowserEventArgs(false));
        }

        /// <summary>
        /// Deletes the file of {"productID", "objectID"}; its row is marked so the next sync deletes it on the server too.
        /// </summary>
        public void DeleteResourceFile(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            foreach (JToken objRow in FindRows(objRequest, "and objectID = @objectID"))
                if (File.Exists((string)objRow["fileLocalPath"]))
                    File.Delete((string)objRow["fileLocalPath"]);
            LocalDatabase.Execute("update AnnotationFilesData set actionType = 'DELETE', isDirty = 'true' where userID = @userID and productID = @productID and objectID = @objectID",
                "@userID", LoginVM.Instance.UserInfo.LoginID, "@productID", (string)objRequest["productID"], "@objectID", (string)objRequest["objectID"]);
            Respond(objRequest, true);
        }

        public void GetProductResourcesData(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            Respond(objRequest, FindRows(objRequest, string.Empty));
        }

        public void GetResourceTypeData(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            Respond(objRequest, FindRows(objRequest, "and resourceType = @resourceType"));
        }

        /// <summary>
        /// Keeps the status of a resource handed in to the teacher: {"productID", "objectID", "hotSpotID", "pageTitle", "resourceStatus"}.
        /// </summary>
        public void UpdateResourceSubmitStatus(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            LocalDatabase.Execute("insert or replace into AnnotationFilesDataTeacherSubmission (userID, productID, objectID, hotSpotID, pageTitle, resourceStatus, isDirty) values (@userID, @productID, @objectID, @hotSpotID, @pageTitle, @resourceStatus, 'true')",
                "@userID", LoginVM.Instance.UserInfo.LoginID, "@productID", (string)objRequest["productID"], "@objectID", (string)objRequest["objectID"],
                "@hotSpotID", (string)objRequest["hotSpotID"], "@pageTitle", (string)objRequest["pageTitle"] ?? string.Empty, "@resourceStatus", (string)objRequest["resourceStatus"]);
            Respond(objRequest, true);
        }

        /// <summary>
        /// Plays, pauses, replays or stops ("action") the recording {"fileLocalPath"}.
        /// </summary>
        public void PlayPauseReplayStopAudio(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            if (_objPlayer == null)
                _objPlayer = new MediaPlayer();
            switch ((string)objRequest["action"])
            {
                case "play":
                    if (_objPlayer.Source == null || _objPlayer.Source.LocalPath != Path.GetFullPath((string)objRequest["fileLocalPath"]))
                        _objPlayer.Open(new Uri(Path.GetFullPath((string)objRequest["fileLocalPath"])));
                    _objPlayer.Play();
                    break;
                case "pause":
                    _objPlayer.Pause();
                    break;
                case "replay":
                    _objPlayer.Position = TimeSpan.Zero;
                    _objPlayer.Play();
                    break;
                case "stop":
                    _objPlayer.Stop();
                    break;
            }
            Respond(objRequest, true);
        }

        /// <summary>
        /// Answers with the length in seconds of the recording {"fileLocalPath"}.
        /// </summary>
        public void FindAudioDuration(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            using (WaveFileReader objReader = new WaveFileReader((string)objRequest["fileLocalPath"]))
                Respond(objRequest, objReader.TotalTime.TotalSeconds);
        }

        /// <summary>
        /// Sends the product's changed files to the server with their contents; once done, onComplete runs, or with no
        /// onComplete the reader, waiting to close, is told to go on (UnblockUI).
        /// </summary>
        public void SyncProductResources(string strProductID, Action onComplete)
        {
            JArray objRows = LocalDatabase.Query("select " + COLUMNS + " from AnnotationFilesData where userID = @userID and productID = @productID and isDirty = 'true'",
                "@userID", LoginVM.Instance.UserInfo.LoginID, "@productID", strProductID);
            if (objRows.Count == 0 || !Network.IsAvailable)
            {
                OnSynced(onComplete);
                return;
            }
            foreach (JToken objRow in objRows)
                if ((string)objRow["actionType"] != "DELETE" && File.Exists((string)objRow["fileLocalPath"]))
                    objRow["fileData"] = Convert.ToBase64String(File.ReadAllBytes((string)objRow["fileLocalPath"]));
            ServiceManager.Instance.SaveProductResources(LoginVM.Instance.Token, strProductID, objRows.ToString(Formatting.None), objAnswer =>
            {
                if (objAnswer.Success)
                {
                    LocalDatabase.Execute("delete from AnnotationFilesData where userID = @userID and productID = @productID and actionType = 'DELETE'",
                        "@userID", LoginVM.Instance.UserInfo.LoginID, "@productID", strProductID);
                    LocalDatabase.Execute("update AnnotationFilesData set isDirty = 'false' where userID = @userID and productID = @productID",
                        "@userID", LoginVM.Instance.UserInfo.LoginID, "@productID", strProductID);
                }
                OnSynced(onComplete);
            });
        }

        private void OnSynced(Action onComplete)
        {
            if (onComplete != null)
                onComplete();
            else
                UnblockUI?.Invoke(this, new MReadBrowserEventArgs(true));
        }

        private JArray FindRows(JObject objRequest, string strCondition)
        {
            return LocalDatabase.Query("select " + COLUMNS + " from AnnotationFilesData where userID = @userID and productID = @productID and actionType != 'DELETE' " + strCondition,
                "@userID", LoginVM.Instance.UserInfo.LoginID, "@productID", (string)objRequest["productID"],
                "@objectID", (string)objRequest["objectID"], "@resourceType", (string)objRequest["resourceType"]);
        }

        private void Respond(JObject objRequest, object objData)
        {
            InvokeReaderMethodWithProductResourceData?.Invoke(this, new ReaderResponseEventArgs((string)objRequest["responseFunction"], objData));
        }
    }
}
