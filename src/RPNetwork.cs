/*
 * Sends game data requests as JSON to the server and returns each reply through a callback. Each
 * SendReq method builds a dictionary, serializes it and starts OnSend. OnSend AES-encrypts the
 * body with RPConfig.key, posts it with WWW, and hands the decrypted reply to the callback with
 * nValue passed through unchanged. On a request error the callback gets null instead. OnDisable
 * stops every running coroutine, so pending callbacks then never run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class RPNetwork : GSingletonMono<RPNetwork> {

	public delegate void callback(string json, int nValue);
	
	void OnDisable ()
	{
		StopAllCoroutines ();
	}

	public void SendReqGetInfo(GFaceBookManager.User myInfo, List<GFaceBookManager.User> listFriend, callback onCallback) {
		Dictionary<string, object> dicData = new Dictionary<string, object>();
		
		List<string> listFriendID = new List<string>();
		
		for(int i = 0; i < listFriend.Count; ++i) {
			listFriendID.Add(listFriend[i].id);
		}
		
		dicData["uid"] = myInfo.id;
		dicData["uids"] = listFriendID;

        // nValue is 0 here. The other requests pass the map ID so the callback can tell which
        // stage a reply belongs to.
        StartCoroutine(OnSend("http://game-data.example/getinfo", Json.Serialize(dicData), onCallback, 0));
	}
	
	public void SendReqSetInfo(GFaceBookManager.User myInfo, int nMapID, int nScore, callback onCallback) {
		Dictionary<string, object> dicData = new Dictionary<string, object>();
		
		dicData["uid"] = myInfo.id;
		dicData["stage"] = nMapID;
		dicData["score"] = nScore;

        StartCoroutine(OnSend("http://game-data.example/setinfo", Json.Serialize(dicData), onCallback, nMapID));
	}
	
    public void SendReqScores(List<GFaceBookManager.User> listFriend, int nMapID, callback onCallback) {
		Dictionary<string, object> dicData = new Dictionary<string, object>();
		
		List<string> listFriendID = new List<string>();
		
		for(int i = 0; i < listFriend.Count; ++i) {
			listFriendID.Add(listFriend[i].id);
		}
		
		dicData.Add("uids", listFriendID);
		dicData.Add("stage", nMapID);

        StartCoroutine(OnSend("http://game-data.example/scores", Json.Serialize(dicData), onCallback, nMapID));
    }

    /// <summary>
    /// Matches the callback signature. It only logs a null or empty reply and otherwise ignores the
    /// content.
    /// </summary>
    public void OnRecvSetInfoCB(string json, int nValue) {
        if (string.IsNullOrEmpty(json)) {
            Debug.LogError("OnRecvSetInfo failed");
            return;
        }
    }

	
	private IEnumerator OnSend(string url, string data, callback onCallback, int nValue) {
		string aes = GCrypt.AES_encrypt(data, RPConfig.key);

		WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(aes));
		yield return www;
		
		if(onCallback != null) {
			// A non-empty error string sends null to the callback, so callbacks must handle a null
			// json.
			if(string.IsNullOrEmpty(www.error) == false) {
				onCallback(null, nValue);
			} else {
				onCallback(GCrypt.AES_decrypt(www.text, RPConfig.key), nValue);
			}
		}
		
		// Runs after the callback returns, or directly when the callback is null.
		www.Dispose ();
	}
}
