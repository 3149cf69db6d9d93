/*
 * Gives typed, named access to the icons and bitmaps embedded in the assembly's resources. One
 * ResourceManager serves every lookup; it is built on first use for the base name
 * Cyvino.Passer.Properties.Resources. One static culture, settable through Culture, is passed to
 * each lookup. Each image property asks the manager for the object under its own name and casts it
 * to Icon or Bitmap, so the string key and the cast type must match what the resource set holds.
 * The properties keep no copy of their own; each get calls GetObject again.
 */
namespace Cyvino.Passer.Properties
{
	/// <summary>
	///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
	/// </summary>
	// このクラスは StronglyTypedResourceBuilder クラスが ResGen
	// または Visual Studio のようなツールを使用して自動生成されました。
	// メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
	// ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources
	{
		/// <summary>
		/// Null until the first lookup through ResourceManager, then kept in this static field for
		/// later calls.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Null by default, in which case ResourceManager resolves lookups against the current
		/// thread's UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		/// <summary>
		/// Empty, because all members are static and instances carry no state.
		/// </summary>
		internal Resources()
		{
		}

		/// <summary>
		///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// No lock is taken here, so threads racing on the first call can each build a
				// manager. The last assignment is kept, and both managers look up the same
				// resources.
				if (object.ReferenceEquals(resourceMan, null))
				{
					// The base name must equal the embedded resource's name inside this assembly,
					// or every lookup below fails with MissingManifestResourceException.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cyvino.Passer.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   厳密に型指定されたこのリソース クラスを使用して、現在のスレッドの CurrentUICulture
		///   プロパティをオーバーライドします。
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				// The field is static, so a change affects every later lookup by every property,
				// on all threads.
				resourceCulture = value;
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon App
		{
			get
			{
				// GetObject returns null for a name that is not in the resource set, and the cast
				// then yields null rather than throwing. A stored object of another type makes the
				// cast throw InvalidCastException.
				object obj = ResourceManager.GetObject("App", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon AppRec
		{
			get
			{
				object obj = ResourceManager.GetObject("AppRec", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon DefaultEngine
		{
			get
			{
				// As in every property here, resourceCulture is passed through. A Culture set
				// earlier selects a localized image if one exists, otherwise the manager falls
				// back to the neutral one.
				object obj = ResourceManager.GetObject("DefaultEngine", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon EngineCommand
		{
			get
			{
				object obj = ResourceManager.GetObject("EngineCommand", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon EngineSearch
		{
			get
			{
				object obj = ResourceManager.GetObject("EngineSearch", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Bitmap hold
		{
			get
			{
				// Unlike the icon properties, this key is read as a Bitmap; the cast type has to
				// follow how each resource was stored.
				object obj = ResourceManager.GetObject("hold", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconDesktop
		{
			get
			{
				object obj = ResourceManager.GetObject("IconDesktop", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconDocument
		{
			get
			{
				object obj = ResourceManager.GetObject("IconDocument", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconDriveCD
		{
			get
			{
				object obj = ResourceManager.GetObject("IconDriveCD", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconDriveFix
		{
			get
			{
				object obj = ResourceManager.GetObject("IconDriveFix", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconDriveNet
		{
			get
			{
				object obj = ResourceManager.GetObject("IconDriveNet", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconDriveRem
		{
			get
			{
				object obj = ResourceManager.GetObject("IconDriveRem", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconDriveWin
		{
			get
			{
				object obj = ResourceManager.GetObject("IconDriveWin", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconHistory
		{
			get
			{
				object obj = ResourceManager.GetObject("IconHistory", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconMacro
		{
			get
			{
				object obj = ResourceManager.GetObject("IconMacro", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconScript
		{
			get
			{
				object obj = ResourceManager.GetObject("IconScript", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Icon IconSentence
		{
			get
			{
				object obj = ResourceManager.GetObject("IconSentence", resourceCulture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Bitmap loading
		{
			get
			{
				object obj = ResourceManager.GetObject("loading", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Bitmap preselect_7
		{
			get
			{
				object obj = ResourceManager.GetObject("preselect_7", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Bitmap select_7
		{
			get
			{
				object obj = ResourceManager.GetObject("select_7", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
		/// </summary>
		internal static global::System.Drawing.Bitmap skin
		{
			get
			{
				// Adding an image means adding a property of this same GetObject-and-cast shape.
				// Its key must match the resource name exactly, since ResourceManager compares
				// names case-sensitively unless IgnoreCase is set.
				object obj = ResourceManager.GetObject("skin", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
	}
}
