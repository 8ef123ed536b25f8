using System.Diagnostics;
using PRIREREN;
using PRIREREN.Enums;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Script de démarrage du jeu. Gère quoi charger, quelles vidéos
/// afficher, etc.
/// </summary>
public class LogoFader : MonoBehaviour {
	/// <summary>
	/// La liste des textures à afficher au démarrage.
	/// </summary>
	public Texture[] Textures;

	/// <summary>
	/// La liste des clips audios à jouer au démarrage.
	/// </summary>
	public AudioClip[] AudioClips;

	/// <summary>
	/// La police utilisée pour les textes "Copyright" au démarrage.
	/// </summary>
	public Font DisclaimerFont;

	/// <summary>
	/// La texture affichée pendant le chargement du jeu.
	/// </summary>
	public Texture LoadingTexture;

	/// <summary>
	/// Le matériel associé à la texture d'attente.
	/// </summary>
	private Material _loadingMaterial;

	/// <summary>
	/// Le skin pour les textes "Copyright" au démarrage.
	/// </summary>
	public GUISkin LogoFaderSkin;

	/// <summary>
	/// Le composant utilisé pour afficher les textures de démarrage.
	/// </summary>
	private GUITexture _guiTexture;

	/// <summary>
	/// L'objet permettant de charger la scène suivante.
	/// </summary>
	private AsyncOperation _async;

	/// <summary>
	/// Le flag indiquant que tous les éléments à l'affichage du menu sont prêts.
	/// </summary>
	private bool _ready;

	/// <summary>
	/// Le flag indiquant que l'utilisateur a stoppé la lecture des vidéos de démarrage.
	/// </summary>
	private bool _skipIntro;

	/// <summary>
	/// Indicates that we're displaying the "disclaimer" text.
	/// </summary>
	private bool _disclaimerIsPlaying;

	/// <summary>
	/// Numéro du frame courant depuis le début de l'affichage du menu de démarrage.
	/// </summary>
	private int _frame;
	
	private MenuIntroGameManager _migm;
	private bool _duplicateInstance;

	/// <summary>
	/// The "disclaimer" text that appears over video.
	/// </summary>
	private GUIText _copyrightGuiText;

	/// <summary>
	/// Initialise les données de base avant tout traitement du démarrage.
	/// </summary>
	private void Awake() {
		if (!Application.isEditor) {
			// Terminate the application if another instance is already
			// running.
			Process current = Process.GetCurrentProcess();
			foreach (Process process in Process.GetProcesses()) {
				// Any other process with the same name sets the flag. Quitting waits until Start,
				// which returns before any startup work.
				if (process.ProcessName == current.ProcessName && process.Id != current.Id) {
					Logger.Log("Duplicate instance: " + current.ProcessName);
					_duplicateInstance = true;
				}
			}

			// Set only in players; the editor keeps its own priority.
			Application.backgroundLoadingPriority = ThreadPriority.High;
		}
	}

	/// <summary>
	/// Lors la désactivation, libère les ressources.
	/// </summary>
	private void OnDisable() {
		_guiTexture = null;
	}

	/// <summary>
	/// Amorce le processus de démarrage.
	/// </summary>
	private void Start() {
		if (_duplicateInstance) {
			Application.Quit();
			return;
		}

		Screen.showCursor = false;
		GameSingleton.Instance.Reset();

		// Some machines the resolution of the screen doesn't change throws the menu to the wrong resolution
		float startupDelay = 0f;

		// First run. Calibrate the game smartly.
		if (SaveManager.Instance.GetProfileName() == null) {
			Logger.Log("Setting locale from system");
			SystemLanguage language = Application.systemLanguage;
			// Only English is taken from the system language; every other language gets the
			// default locale.
			if (language == SystemLanguage.English) {
				GameSingleton.Instance.SetLocale(LocaleID.English);
			} else {
				GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());
			}

			Logger.Log("No profile - setting resolution to default");

			// This is the fallback when no entry reaches a 4:3 ratio. The loop scans from the last
			// entry down and keeps the first match.
			Resolution resolution = Screen.resolutions[Screen.resolutions.Length - 1];
			// Select the 4:3 (or higher ratio) highest resolution.
			for (int i = Screen.resolutions.Length - 1; i >= 0; --i) {
				Resolution item = Screen.resolutions[i];
				float ratio = ((float)item.width) / item.height;
				// Approximately accepts ratios that round just under 4/3. 1024x768 passes;
				// 1280x1024 (1.25) is rejected.
				if (ratio >= 1.3333334f || Mathf.Approximately(ratio, 1.3333334f)) {
					resolution = item;
					break;
				}
			}

			// Beautiful corresponds to GraphicsQuality.Medium, the value saved below and mapped by
			// the default case of the saved-profile branch.
			QualitySettings.currentLevel = QualityLevel.Beautiful;
			if (Application.platform == RuntimePlatform.OSXPlayer || resolution.width != Screen.currentResolution.width ||
				resolution.height != Screen.currentResolution.height ) {
				startupDelay = 3f;
			}

			Screen.SetResolution(resolution.width, resolution.height, true);
			SaveManager.Instance.GraphicsQuality = GraphicsQuality.Medium;
			SaveManager.Instance.ScreenWidth = resolution.width;
			SaveManager.Instance.ScreenHeight = resolution.height;
			SaveManager.Instance.FullScreen = true;
		} else {
			Logger.Log("Setting locale from global - SaveManager is " + SaveManager.Instance.LocaleID);
			GameSingleton.Instance.SetLocale(SaveManager.Instance.LocaleID);

			Logger.Log("Loading resolution to " + SaveManager.Instance.ScreenWidth + "x" + SaveManager.Instance.ScreenHeight +
				" (" + ( SaveManager.Instance.FullScreen ? "full screen" : "windowed" ) + ")");

			switch (SaveManager.Instance.GraphicsQuality) {
				case GraphicsQuality.High: QualitySettings.currentLevel = QualityLevel.Fantastic; break;
				case GraphicsQuality.Low: QualitySettings.currentLevel = QualityLevel.Good; break;
				default: QualitySettings.currentLevel = QualityLevel.Beautiful; break;
			}

			// && binds tighter than ||, so on OS X the delay always applies; elsewhere it applies
			// only when the saved size differs from the current one and the game is full screen. A
			// windowed size change never delays.
			if (Application.platform == RuntimePlatform.OSXPlayer || 
				(SaveManager.Instance.ScreenHeight != Screen.currentResolution.height ||
				SaveManager.Instance.ScreenWidth != Screen.currentResolution.width) &&
				SaveManager.Instance.FullScreen) {
				startupDelay = 3f;
			}

			Screen.SetResolution(SaveManager.Instance.ScreenWidth, SaveManager.Instance.ScreenHeight,
			                                 SaveManager.Instance.FullScreen);
		}



		StartCoroutine(coLoadLevel(startupDelay));
	}

	/// <summary>
	/// Attend deux fins de frame avant de lancer la séquence d'introduction.
	/// </summary>
	private System.Collections.IEnumerator coLoadLevel(float startupDelay) {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		StartCoroutine(coDisplayIntroSequence(startupDelay));
	}

	private System.Collections.IEnumerator coLoadingScreen() {
		// Alpha-blended, in the transparent queue and with ZTest Always, so the spinner draws over
		// everything. OnPostRender draws it for as long as this field is non-null.
		_loadingMaterial = new Material(
			@"Shader ""Basic"" {
				Properties { _MainTex(""Base"",2D)=""white"" {} }
				SubShader {
					Blend SrcAlpha OneMinusSrcAlpha
					Tags {""Queue"" = ""Transparent"" } 
					Pass {
						ZTest Always Cull Off ZWrite Off
						SetTexture [_MainTex] { combine texture }
					}
				}
			}"
		);
		_loadingMaterial.mainTexture = LoadingTexture;

		// Attacher à la scène
		GameObject go = new GameObject("Intro Loading TextureHolder");
		go.transform.parent = transform;
		// The zero scale leaves the text placed by pixelOffset only.
		go.transform.localScale = Vector3.zero;

		GUIText gt = go.AddComponent<GUIText>();
		gt.pixelOffset = new Vector2(Screen.width / 2, Screen.height * 0.52f);
		gt.anchor = TextAnchor.MiddleCenter;
		gt.alignment = TextAlignment.Center;
		// A GeneralSkin must exist in the scene, otherwise this line throws.
		gt.font = (Object.FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin).NormalizeSkin(LogoFaderSkin).GetStyle("LoadingFont_D48").font;
		gt.text = LocalizationManager.Instance.GetString(LocalizationID.CHRG);
		gt.material.color = Color.black;

		while (!_ready) {
			yield return new WaitForEndOfFrame();
		}

		// Clearing the material stops OnPostRender before the text holder is destroyed.
		_loadingMaterial = null;
		Destroy(go);
	}

	/// <summary>
	/// Affiche la texture de chargement.
	/// </summary>
	private void OnPostRender() {
		if (_loadingMaterial != null) {
			// Rotation counter clock
			float angle = (float)(-6.0 * Time.time);
			float X = (float)(0.7 * Mathf.Cos( angle ));
			float y = (float)(0.7 * Mathf.Sin( angle ));
			
			// The pass must be set before GL.Begin so the blend and texture state apply to the
			// quad.
			_loadingMaterial.SetPass(0);
			GL.Begin(GL.QUADS);
			GL.Color(Color.yellow);
			GL.TexCoord2(0.0f, 0.0f); GL.Vertex3(X, y, 0.0f);
			GL.TexCoord2(0.0f, 1.0f); GL.Vertex3(-y, X, 0.0f);
			GL.TexCoord2(1.0f, 1.0f); GL.Vertex3(-X, -y, 0.0f);
			GL.TexCoord2(1.0f, 0.0f); GL.Vertex3(y, -X, 0.0f);
			GL.End();
		}
	}

	/// <summary>
	/// Met à jour le compteur de frames.
	/// </summary>
	private void Update() {
		_frame++;
	}


	public void SetMenuIntroGameManager(MenuIntroGameManager migm) {
		_migm = migm;
	}

	/// <summary>
	/// Affiche le message "Copyright" (s'il y en a un).
	/// </summary>
	private System.Collections.IEnumerator coShowDisclaimer() {
		_disclaimerIsPlaying = true;
		yield return new WaitForSeconds(1.3f);
		// The text may already be destroyed when a movie ends or is skipped before these timers
		// run out.
		if (_copyrightGuiText != null) {
			_copyrightGuiText.material.color = Color.black;
		}
		yield return new WaitForSeconds(3.6f);
		if (_copyrightGuiText != null) {
			_copyrightGuiText.material.color = Color.clear;
		}
		if (_copyrightGuiText != null) {
			Destroy(_copyrightGuiText);
		}
		_copyrightGuiText = null;
	}

	/// <summary>
	/// Manage the display of all intro splash screens.
	/// </summary>
	private System.Collections.IEnumerator coDisplayIntroSequence(float startupDelay) {
		if (Textures.Length > 0) {
			// Create the required entity for the display
			// Attacher à la scène
			GameObject go = new GameObject("Intro Animation TextureHolder");
			go.transform.parent = transform;
			// A zero scale means the GUITexture and GUIText size and place themselves from
			// pixelInset and pixelOffset alone.
			go.transform.localScale = Vector3.zero;

			// Copyright notice
			_copyrightGuiText = go.AddComponent<GUIText>();
			_copyrightGuiText.pixelOffset = new Vector2(Screen.width / 2, Screen.height * 0.2f);
			_copyrightGuiText.anchor = TextAnchor.MiddleCenter;
			_copyrightGuiText.alignment = TextAlignment.Center;
			_copyrightGuiText.font = DisclaimerFont;
			_copyrightGuiText.text =
				LocalizationManager.Instance.GetString(LocalizationID.INTRO_TEXT0) + "\n" +
				LocalizationManager.Instance.GetString(LocalizationID.INTRO_TEXT1) + "\n\n" +
				LocalizationManager.Instance.GetString(LocalizationID.INTRO_TEXT2);
			// Starts invisible; only coShowDisclaimer makes it visible.
			_copyrightGuiText.material.color = Color.clear;

			// Texture renderer
			_guiTexture = go.AddComponent<GUITexture>();

			// Determine the textures to use (depends on language)
			Texture publisherLogo = Resources.Load("branding") as Texture;
			// There are three slots: the publisher logo, Textures[0], then a locale-specific
			// entry. German reads index 3, so Textures and AudioClips need four entries. Other
			// locales leave slot 2 null, and it is skipped.
			Texture[] playedTextures = new Texture[3];
			AudioClip[] playedAudioClips = new AudioClip[3];
			playedTextures[0] = publisherLogo;
			playedAudioClips[0] = null;
			playedTextures[1] = Textures[0];
			playedAudioClips[1] = AudioClips[0];
			switch (SaveManager.Instance.LocaleID) {
				case LocaleID.English:
					playedTextures[2] = Textures[1];
					playedAudioClips[2] = AudioClips[1];
					break;
				case LocaleID.French:
					playedTextures[2] = Textures[2];
					playedAudioClips[2] = AudioClips[2];
					break;
				case LocaleID.German:
					playedTextures[2] = Textures[3];
					playedAudioClips[2] = AudioClips[3];
					break;
			}

			// Waits out the resolution switch requested in Start before the first splash.
			if (startupDelay > 0f) {
				yield return new WaitForSeconds(startupDelay);
			}

			for (int i = 0; i < playedTextures.Length; i++) {
				Texture texture = playedTextures[i];
				if (texture == null) {
					continue;
				}

				AudioClip audioClip = i < playedAudioClips.Length ? playedAudioClips[i] : null;

				_guiTexture.texture = texture;

				// Scale and position
				if (texture is MovieTexture) {
					float height = Screen.height;
					// Only the second slot shows the disclaimer and keeps its native height. Other
					// movies fill the screen height. A 640x480 movie on a 1080-high screen is
					// drawn 640x480, centred.
					if (i == 1) {
						StartCoroutine(coShowDisclaimer());
						height = Mathf.Min(texture.height, Screen.height);
					}

					float width = texture.width * height / texture.height;
					_guiTexture.pixelInset = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
				} else {
					// Stills are never upscaled: 512x256 on a 768-high screen stays 512x256,
					// centred.
					float height = Mathf.Min(Screen.height, texture.height);
					float width = height * texture.width / texture.height;

					_guiTexture.pixelInset = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
				}

				// Corresponding music to play
				audio.clip = audioClip;

				// Fade in, wait, fade out
				yield return StartCoroutine(doFadeInOut(1.5f, 0.5f, 0.5f));
			}

			Destroy(go);
		}

		// Load level while the end of intro screen is visible.
		_async = Application.LoadLevelAdditiveAsync(GameSingleton.Instance.MainMenuName);
		Coroutine loadingScreenCoroutine = null;
		
		if (_async == null || !_async.isDone) {
			// Store the loading screen's coroutine so we can wait after it. This
			// prevents OnPostRender from throwing an exception, trying to reference
			// a deactivated GameObject.
			loadingScreenCoroutine = StartCoroutine(coLoadingScreen());
		}

		// Wait for async operation to have a valid value 		
		while (_async == null) {
			yield return new WaitForEndOfFrame();
		}

		yield return _async;

		_ready = true;

		// Fade to black
		if (loadingScreenCoroutine != null) {
			// Waits until coLoadingScreen has removed its text and material before fading.
			yield return loadingScreenCoroutine;
			float duration = .6f;
			float progress = 0;
			while (progress < 1f) {
				// Background goes from white to black over 0.6 s, about 36 frames at 60 fps.
				Camera.main.backgroundColor = Color.Lerp(Color.white, Color.black, progress);
				yield return new WaitForEndOfFrame();
				progress = Mathf.Min(1f, progress + (Time.deltaTime / duration));
			}
	
			yield return StartCoroutine(doFade(0.7f, false));
		}

		// SetMenuIntroGameManager must have been called before this point.
		_migm.ReActivate();
		Destroy(gameObject);
	}

	/// <summary>
	/// Gère le fondu in, la tempo et le fondu out.
	/// </summary>
	/// <returns>Une coroutine.</returns>
	/// <param name="fadeInDuration">La durée du fondu in.</param>
	/// <param name="waitDuration">La durée d'attente entre les fondus.</param>
	/// <param name="fadeOutDuration">La durée du fondu out.</param>
	private System.Collections.IEnumerator doFadeInOut(float fadeInDuration, float waitDuration, float fadeOutDuration) {
		MovieTexture movieTexture = _guiTexture.texture as MovieTexture;

		if (movieTexture != null) {
			movieTexture.Play();
			audio.Play();

			// Not awaited: the fade-in runs alongside playback, and movies end without a fade-out.
			StartCoroutine(doFade(fadeInDuration, true));
			bool keyWasDown = false;
			while (movieTexture.isPlaying && !_skipIntro) {
				// Skipping needs a full press and release: keyWasDown latches any key, and the
				// skip fires on the first frame no key is held. Releasing mouse button 0 also
				// skips.
				keyWasDown |= Input.anyKey;
				_skipIntro = Input.GetMouseButtonUp(0) || (keyWasDown && !Input.anyKey);
				yield return new WaitForEndOfFrame();
			}

			// Removes the disclaimer as soon as the movie stops, even if its timers have not
			// elapsed.
			if (_disclaimerIsPlaying) {
				if (_copyrightGuiText != null) {
					Destroy(_copyrightGuiText);
				}
				_copyrightGuiText = null;
			}

			movieTexture.Stop();
			audio.Stop();
			// The skip flag covers only the current item; it is cleared so the next splash plays
			// normally. Only movies can set it, so still images always play their full fade.
			_skipIntro = false;
		} else {
			yield return StartCoroutine(doFade(fadeInDuration, true));
			yield return new WaitForSeconds(waitDuration);
			yield return StartCoroutine(doFade(fadeOutDuration, false));
		}
	}

	/// <summary>
	/// Performs the fade for a texture.
	/// </summary>
	/// <param name="duration">Duration de l'effet.</param>
	/// <param name="isFadeIn">Si set a true, l'effet va de transparent a la couleur de masquage
	/// de la texture, a false l'effet est l'inverse.</param>
	private System.Collections.IEnumerator doFade(float duration, bool isFadeIn) {
		if (_guiTexture != null) {
			// A GUITexture colour of 0.5 grey draws the texture unchanged, so the fade only moves
			// alpha between 0 and 1.
			Color startColor = isFadeIn ?
				new Color(.5f, .5f, .5f, 0f ) :
				Color.gray;
			Color endColor = isFadeIn ? 
				Color.gray :
				new Color(.5f, .5f, .5f, 0f);
	
			float t0 = Time.time;
			_guiTexture.color = startColor;
			while (!_skipIntro) {
				float now = Time.time;
				// A zero duration jumps straight to the end colour. The fade also stops if the
				// texture is destroyed mid-fade.
				if (duration == 0 || (now - t0 > duration || _guiTexture == null)) {
					break;
				}

				// For example, with a duration of 1.5 s, at 0.75 s the alpha is 0.5.
				_guiTexture.color = Color.Lerp(startColor, endColor, (now - t0) / duration);
				yield return new WaitForEndOfFrame();
			}

			if (_guiTexture != null) {
				_guiTexture.color = endColor;
			}
		}
	}
}
