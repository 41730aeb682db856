using System.Collections;
using UnityEngine;

namespace Dordevel
{
	public class ShareController : MonoBehaviour
	{

		#region Android native logic
		private IEnumerator ShareCoroutine(string text, string path = null, string type = "image/*")
		{
			yield return new WaitForEndOfFrame ();
			ShareNative (text, path, type);
		}

		private IEnumerator ShareTextureCoroutine(string text, Texture2D texture)
		{
			yield return new WaitForEndOfFrame ();
			string path = SaveTexture (texture);
			ShareNative (text, path);
		}

		private void ShareNative(string text, string path, string type = "image/*")
		{
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject> ("setType", type);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), text);
			if(!string.IsNullOrEmpty(path))
			{
				AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
				AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", path);
				AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("fromFile",fileObject);
				bool fileExist				= fileObject.Call<bool>("exists");
				Debug.Log(string.Format("File {0} exists: {1}", path, fileExist));
				if(fileExist)
				{
					intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
				}
			}
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		}
		#endregion

		private string SaveTexture(Texture2D texture)
		{
			byte[] bytes		= texture.EncodeToPNG ();
			string path			= Application.persistentDataPath + "/s_" + System.DateTime.Now.ToString().Replace(" ","_").Replace("/","_").Replace(":","_") + ".png";
			System.IO.File.WriteAllBytes (path, bytes);
			return path;
		}

		public void Share(string text)
		{
			ShareWithPath (text, null);
		}

		public void ShareWithPath(string text, string path, string type = "image/*")
		{
			if (Application.isEditor)
				Debug.Log (string.Format("ShareWithPath: {0}:{2}, {1}",text,path,type));
			else
			{
				#if UNITY_ANDROID
				Debug.Log (string.Format("ShareWithPath: {1}, {0}",path,type));
				StartCoroutine(ShareCoroutine(text, path, type));
				#elif UNITY_IOS
				#endif
			}
		}

		public void ShareWithTexture(string text, Texture2D texture)
		{
			if (Application.isEditor)
				Debug.Log (string.Format("ShareWithTexture: {0}",text));
			else
			{
				#if UNITY_ANDROID
				Debug.Log (string.Format("ShareWithTexture"));
				StartCoroutine(ShareTextureCoroutine(text, texture));
				#elif UNITY_IOS
				#endif
			}
		}
	}
}
