/*
 * Startup component: Awake publishes the serialized font to GlobalValue, sets up the dynamic font
 * and a Java-side bitmap helper through JNI, and initialises MainCoroutine. Start then optionally
 * sends Unity's log output to a file, keeping one copy of the previous log.
 */
using System;
using System.IO;
using UnityEngine;
using PrideLor.Client.Common;

public class GameStart : MonoBehaviour
{
	[SerializeField] private UIFont m_UIFont;

	[SerializeField] private Material m_FontMaterial;
	
	private void Awake()
	{
		// This assignment must come before InitFontData, which reads the font through
		// GlobalValue.s_UIFont rather than m_UIFont.
		GlobalValue.s_UIFont = m_UIFont;
		InitFontData();
		MainCoroutine.InitMainCoroutine();
	}

	void Start()
	{
		if (SystemSetting.IsLogFile())
		{
			RedirectionLog();
		}
		Debug.Log("----- Enter Game -----");
	}

	private void RedirectionLog()
	{
		if (!Directory.Exists(GlobalValue.s_LogDir))
		{
			Directory.CreateDirectory(GlobalValue.s_LogDir);
		}
		// The path is built by plain concatenation, so s_LogDir must end with a separator. An
		// existing log is moved to DebugLog_1.txt, replacing any older copy.
		string logname = GlobalValue.s_LogDir + "DebugLog.txt";
		if (File.Exists(logname))
		{
			string newlogname = GlobalValue.s_LogDir + "DebugLog_1.txt";
			if (File.Exists(newlogname))
			{
				File.Delete(newlogname);
			}
			File.Move(logname, newlogname);
			File.Delete(logname);
		}
		XQDebug.InitLogFile(logname);
		Application.RegisterLogCallback(XQDebug.HandleLog);
	}

	private void InitFontData()
	{
		GlobalValue.s_UIFont.CreateDynamicFont(m_FontMaterial);
		IntPtr bitmapClazz = AndroidJNI.FindClass("com/ixlefen/font/IxlefenBitmap");
		// FindClass returns a local reference. It is promoted to a global reference kept in
		// GlobalValue for later calls, then the local one is released.
		GlobalValue.s_DBitmapClazz = AndroidJNI.NewGlobalRef(bitmapClazz);
		AndroidJNI.DeleteLocalRef(bitmapClazz);
		if (GlobalValue.s_DBitmapClazz == IntPtr.Zero)
		{
			Debug.LogError("Init font method failed");
		}
		Texture2D atlasTexture = (Texture2D)m_FontMaterial.mainTexture;
		// The JNI signature takes a boolean, a String and four ints and returns void. The six
		// jvalues below are filled in that order.
		IntPtr joinMethod = AndroidJNI.GetStaticMethodID(GlobalValue.s_DBitmapClazz, "initBitmap", "(ZLjava/lang/String;IIII)V");
		jvalue jvalue1 = new jvalue();
		jvalue1.z = true;
		jvalue jvalue2 = new jvalue();
		jvalue2.l = AndroidJNI.NewStringUTF(CommonFunc.GetCharsetType());
		jvalue jvalue3 = new jvalue();
		jvalue3.i = atlasTexture.GetNativeTextureID();
		jvalue jvalue4 = new jvalue();
		jvalue4.i = atlasTexture.width;
		jvalue jvalue5 = new jvalue();
		jvalue5.i = atlasTexture.height;
		jvalue jvalue6 = new jvalue();
		jvalue6.i = GlobalValue.s_UIFont.dynamicFontSize;
		AndroidJNI.CallStaticVoidMethod(GlobalValue.s_DBitmapClazz, joinMethod, new jvalue[] { jvalue1, jvalue2, jvalue3, jvalue4, jvalue5, jvalue6 });
		// NewStringUTF created a local reference; it is freed once the static call returns.
		AndroidJNI.DeleteLocalRef(jvalue2.l);
	}
}
