/*
 * Runs a dialog that builds one command entry (name, target file, working folder, arguments,
 * comment) and adds it to the settings form's temporary command dictionary and list. Typing, the
 * browse button and a dropped file all fill the fields through SetSelectedFile, which reads shell
 * attributes, resolves shortcuts, derives a name and folder, and picks a free name. Every change
 * to the name box reruns validation that shows the warning label and enables or disables OK. OK
 * rechecks the name, then checks the target file, before adding the entry, reloading the list and
 * selecting it. The name checks depend on Program.SettingForm existing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Cyvino.Utils;

namespace Cyvino.Passer
{
  public class AddCommandForm:Form
  {
    #region Forms designer / components

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button button_ok;
    private System.Windows.Forms.Button button_cancel;
    /// <summary>
    /// Drawn as a 520 by 2 pixel sunken line that separates the fields from the buttons.
    /// </summary>
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button button_view;
    private System.Windows.Forms.TextBox textBox_target;
    private System.Windows.Forms.Label label_target;
    private System.Windows.Forms.TextBox textBox_command;
    private System.Windows.Forms.Label label_name;
    private System.Windows.Forms.Label label_comment;
    private System.Windows.Forms.TextBox textBox_comment;
    private System.Windows.Forms.Label label_path;
    private System.Windows.Forms.TextBox textBox_path;
    private System.Windows.Forms.Label label_arguments;
    private System.Windows.Forms.TextBox textBox_arguments;
    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    /// <summary>
    /// Single warning label whose text is swapped by the name validation for each kind of error.
    /// </summary>
    private System.Windows.Forms.Label label_duplicate;

    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.button_ok = new System.Windows.Forms.Button();
      this.button_cancel = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.button_view = new System.Windows.Forms.Button();
      this.textBox_target = new System.Windows.Forms.TextBox();
      this.label_target = new System.Windows.Forms.Label();
      this.textBox_command = new System.Windows.Forms.TextBox();
      this.label_name = new System.Windows.Forms.Label();
      this.label_comment = new System.Windows.Forms.Label();
      this.textBox_comment = new System.Windows.Forms.TextBox();
      this.label_path = new System.Windows.Forms.Label();
      this.textBox_path = new System.Windows.Forms.TextBox();
      this.label_arguments = new System.Windows.Forms.Label();
      this.textBox_arguments = new System.Windows.Forms.TextBox();
      this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
      this.label_duplicate = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // button_ok
      // 
      this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.button_ok.Location = new System.Drawing.Point( 199, 180 );
      this.button_ok.Name = "button_ok";
      this.button_ok.Size = new System.Drawing.Size( 64, 24 );
      this.button_ok.TabIndex = 6;
      this.button_ok.Text = "OK";
      this.button_ok.Click += new System.EventHandler( this.button_ok_Click );
      // 
      // button_cancel
      // 
      this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.button_cancel.Location = new System.Drawing.Point( 282, 180 );
      this.button_cancel.Name = "button_cancel";
      this.button_cancel.Size = new System.Drawing.Size( 64, 24 );
      this.button_cancel.TabIndex = 7;
      this.button_cancel.Text = "ｷｬﾝｾﾙ";
      this.button_cancel.Click += new System.EventHandler( this.button_cancel_Click );
      // 
      // label1
      // 
      this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.label1.Location = new System.Drawing.Point( 12, 170 );
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size( 520, 2 );
      this.label1.TabIndex = 0;
      // 
      // button_view
      // 
      this.button_view.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.button_view.Location = new System.Drawing.Point( 490, 40 );
      this.button_view.Name = "button_view";
      this.button_view.Size = new System.Drawing.Size( 40, 19 );
      this.button_view.TabIndex = 2;
      this.button_view.Text = "参照";
      this.button_view.Click += new System.EventHandler( this.button_view_Click );
      // 
      // textBox_target
      // 
      this.textBox_target.Location = new System.Drawing.Point( 70, 40 );
      this.textBox_target.Name = "textBox_target";
      this.textBox_target.Size = new System.Drawing.Size( 414, 19 );
      this.textBox_target.TabIndex = 1;
      // 
      // label_target
      // 
      this.label_target.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.label_target.Location = new System.Drawing.Point( 16, 43 );
      this.label_target.Name = "label_target";
      this.label_target.Size = new System.Drawing.Size( 48, 16 );
      this.label_target.TabIndex = 0;
      this.label_target.Text = "ファイル名";
      // 
      // textBox_command
      // 
      this.textBox_command.Location = new System.Drawing.Point( 70, 15 );
      this.textBox_command.Name = "textBox_command";
      this.textBox_command.Size = new System.Drawing.Size( 238, 19 );
      this.textBox_command.TabIndex = 0;
      this.textBox_command.TextChanged += new System.EventHandler( this.textBox_command_TextChanged );
      // 
      // label_name
      // 
      this.label_name.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.label_name.Location = new System.Drawing.Point( 16, 18 );
      this.label_name.Name = "label_name";
      this.label_name.Size = new System.Drawing.Size( 52, 16 );
      this.label_name.TabIndex = 0;
      this.label_name.Text = "コマンド名";
      // 
      // label_comment
      // 
      this.label_comment.Location = new System.Drawing.Point( 26, 129 );
      this.label_comment.Name = "label_comment";
      this.label_comment.Size = new System.Drawing.Size( 39, 19 );
      this.label_comment.TabIndex = 0;
      this.label_comment.Text = "コメント";
      // 
      // textBox_comment
      // 
      this.textBox_comment.AcceptsReturn = true;
      this.textBox_comment.AcceptsTab = true;
      this.textBox_comment.Location = new System.Drawing.Point( 70, 115 );
      this.textBox_comment.Multiline = true;
      this.textBox_comment.Name = "textBox_comment";
      this.textBox_comment.Size = new System.Drawing.Size( 460, 48 );
      this.textBox_comment.TabIndex = 5;
      // 
      // label_path
      // 
      this.label_path.Location = new System.Drawing.Point( 40, 68 );
      this.label_path.Name = "label_path";
      this.label_path.Size = new System.Drawing.Size( 24, 14 );
      this.label_path.TabIndex = 0;
      this.label_path.Text = "パス";
      // 
      // textBox_path
      // 
      this.textBox_path.Location = new System.Drawing.Point( 70, 65 );
      this.textBox_path.Name = "textBox_path";
      this.textBox_path.Size = new System.Drawing.Size( 460, 19 );
      this.textBox_path.TabIndex = 3;
      // 
      // label_arguments
      // 
      this.label_arguments.Location = new System.Drawing.Point( 35, 93 );
      this.label_arguments.Name = "label_arguments";
      this.label_arguments.Size = new System.Drawing.Size( 29, 16 );
      this.label_arguments.TabIndex = 0;
      this.label_arguments.Text = "引数";
      // 
      // textBox_arguments
      // 
      this.textBox_arguments.Location = new System.Drawing.Point( 70, 90 );
      this.textBox_arguments.Name = "textBox_arguments";
      this.textBox_arguments.Size = new System.Drawing.Size( 460, 19 );
      this.textBox_arguments.TabIndex = 4;
      // 
      // openFileDialog1
      // 
      this.openFileDialog1.Filter = "すべてのファイル (*.*)|*.*";
      // 
      // label_duplicate
      // 
      this.label_duplicate.AutoSize = true;
      this.label_duplicate.ForeColor = System.Drawing.Color.Red;
      this.label_duplicate.Location = new System.Drawing.Point( 310, 18 );
      this.label_duplicate.Name = "label_duplicate";
      this.label_duplicate.Size = new System.Drawing.Size( 232, 12 );
      this.label_duplicate.TabIndex = 8;
      this.label_duplicate.Text = "※先頭文字に入力された記号は使用できません";
      this.label_duplicate.Visible = false;
      // 
      // AddCommandForm
      // 
      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( 544, 214 );
      this.ControlBox = false;
      this.Controls.Add( this.label_duplicate );
      this.Controls.Add( this.label_name );
      this.Controls.Add( this.label_path );
      this.Controls.Add( this.textBox_command );
      this.Controls.Add( this.textBox_path );
      this.Controls.Add( this.label_target );
      this.Controls.Add( this.label_arguments );
      this.Controls.Add( this.button_view );
      this.Controls.Add( this.textBox_target );
      this.Controls.Add( this.textBox_arguments );
      this.Controls.Add( this.button_ok );
      this.Controls.Add( this.button_cancel );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.label_comment );
      this.Controls.Add( this.textBox_comment );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "AddCommandForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "コマンド追加";
      this.TopMost = true;
      this.Load += new System.EventHandler( this.AddCommandForm_Load );
      this.VisibleChanged += new System.EventHandler( this.AddCommandForm_VisibleChanged );
      this.DragDrop += new System.Windows.Forms.DragEventHandler( this.AddCommandForm_DragDrop );
      this.DragEnter += new System.Windows.Forms.DragEventHandler( this.AddCommandForm_DragEnter );
      this.ResumeLayout( false );
      this.PerformLayout();

    }

    #endregion

    #region Constructor

    public AddCommandForm()
    {
      // Init runs after the controls exist, and setting the name text here already raises
      // TextChanged.
      this.InitializeComponent();

      this.Init();
    }

    /// <summary>
    /// Builds a blank form first, then fills it from the given file or shortcut.
    /// </summary>
    public AddCommandForm( string targetFile )
      : this()
    {
      this.SetSelectedFile( targetFile );
    }

    #endregion

    #region Public Method

    /// <summary>設定初期化</summary>
    public void Init()
    {
      this.textBox_command.Text = @"新しいコマンド";
      this.textBox_target.Text = "";
      this.textBox_path.Text = "";
      this.textBox_arguments.Text = "";
      this.textBox_comment.Text = "";
    }

    #endregion

    private string ExtractCommandName( string filename )
    {
      // A bare file name gives -1, so the name starts at 0.
      int pos = filename.LastIndexOfAny( new char[] { '\\', '/' } );

      // For example, "C:\Tools\my app.exe" gives "my app"; the space is replaced by an underscore
      // later.
      string name = filename.Substring( pos + 1 );
      // Only the last dot counts, so "archive.tar.gz" gives "archive.tar", while a name that
      // starts with a dot, such as ".config", gives an empty name.
      if( name.LastIndexOf( '.' ) != -1 )
      {
        name = name.Substring( 0, name.LastIndexOf( '.' ) );
      }
      return name;
    }

    private string ExtractCommandPath( string filename )
    {
      int pos = filename.LastIndexOfAny( new char[] { '\\', '/' } );
      // With no separator the result is Substring(0, 0), an empty folder, rather than an
      // exception.
      if( pos == -1 ) pos = 0;

      // For example, "C:\Tools\a.exe" gives "C:\Tools", without the trailing backslash.
      return filename.Substring( 0, pos );
    }

    public void SetSelectedFile( string filename )
    {
      Win32.SHFILEINFO shfi = new Win32.SHFILEINFO();
      // Asks only for attributes and type name; the attributes are what tell a shortcut from a
      // plain file.
      IntPtr r = Win32.SHGetFileInfo( filename, 0, out shfi, Marshal.SizeOf( shfi )
                                            , (int)Win32.shgfiType.ATTRIBUTES | (int)Win32.shgfiType.TYPENAME );
      // SHGetFileInfo returns zero when it cannot read the file; the fields then keep their
      // previous values.
      if( r == IntPtr.Zero ) return;

      // Shortcuts are resolved through ShellLink, so the name comes from the .lnk file while the
      // target, folder, arguments and comment come from what the shortcut points to.
      if( ( shfi.dwAttributes & (int)Win32.shfaType.Link ) != 0 )
      {
        // The using block disposes the ShellLink once its values have been copied into the text
        // boxes.
        using( ShellLink sl = new ShellLink( filename ) )
        {
          string target = sl.TargetPath;

          // For "Memo Pad.lnk" this gives "Memo Pad", which becomes "Memo_Pad" below.
          this.textBox_command.Text = this.ExtractCommandName( filename );
          this.textBox_target.Text = target;
          this.textBox_path.Text = sl.WorkingDirectory;
          this.textBox_arguments.Text = sl.Arguments;
          this.textBox_comment.Text = sl.Description;

          // A shortcut with no working folder falls back to the folder holding its target.
          if( this.textBox_path.Text.Length == 0 )
          {
            // An empty target path also gives an empty folder here.
            this.textBox_path.Text = this.ExtractCommandPath( target );
          }
        }
      }
      else
      {
        this.textBox_command.Text = this.ExtractCommandName( filename );
        this.textBox_target.Text = filename;
        // For a bare file name with no folder this is an empty string.
        this.textBox_path.Text = this.ExtractCommandPath( filename );
      }

      // スペース置き換え
      this.textBox_command.Text = this.textBox_command.Text.Replace( ' ', '_' );

      // 最初の命令名をチェックする。
      if( Program.SettingForm.CommandDicTmp.ContainsKey( textBox_command.Text ) )
      {
        // Appends a number to make the name unique. For example, if "notepad" is taken, this tries
        // "notepad2", then "notepad3", up to 255. If every one of those is taken, the name stays
        // as is, and the change handler marks it as a duplicate.
        int i = 2;
        // Each candidate is built from the base name, which stays fixed until a free one is found,
        // so the suffixes never pile up, as in "notepad23".
        for( ; i < 256; ++i )
        {
          string candidate = this.textBox_command.Text + i.ToString();
          if( !Program.SettingForm.CommandDicTmp.ContainsKey( candidate ) )
          {
            // Each assignment raises TextChanged, so the name is validated again right away.
            this.textBox_command.Text = candidate;
            break;
          }
        }
      }
    }

    private void button_view_Click( object sender, EventArgs e )
    {
      if( DialogResult.OK == this.openFileDialog1.ShowDialog( this ) )
      {
        // Cancelling the file dialog leaves every field as it was.
        this.SetSelectedFile( this.openFileDialog1.FileName );
      }
    }

    private void textBox_command_TextChanged( object sender, EventArgs e )
    {
      // TextChanged already fires from Init inside the constructor. The settings form may not
      // exist yet at that point, so validation is skipped.
      if( Program.SettingForm == null ) return;

      // 追加時
      if( string.IsNullOrEmpty( this.textBox_command.Text ) )
      {
        // The empty check comes first, so the later Text[0] reads never see an empty string.
        this.label_duplicate.Visible = false;
        this.button_ok.Enabled = false;
      }
      else if( Program.DefaultCommand.Equals( this.textBox_command.Text ) )
      {
        // デフォルトコマンドの場合は登録可能
        this.label_duplicate.Visible = false;
        // Because this check comes before the symbol, space and duplicate checks, the default
        // command name is accepted even if it is already in the dictionary.
        this.button_ok.Enabled = true;
      }
      else if(
           this.textBox_command.Text[0] == '\\'
        || this.textBox_command.Text[0] == '!'
        || this.textBox_command.Text[0] == '$'
        || this.textBox_command.Text[0] == ':'
        || this.textBox_command.Text[0] == '@'
        )
      {
        // Only the first character is checked; these symbols are allowed later in the name.
        this.label_duplicate.Text = "※入力された記号は使用できません";
        this.label_duplicate.Visible = true;
        this.button_ok.Enabled = false;
      }
      else if( this.textBox_command.Text.IndexOf( ' ' ) != -1 )
      {
        // SetSelectedFile already replaces spaces, so this mainly catches names typed by hand.
        this.label_duplicate.Text = "※スペースは使用できません";
        this.label_duplicate.Visible = true;
        this.button_ok.Enabled = false;
      }
      else if( Program.SettingForm.CommandDicTmp.ContainsKey( this.textBox_command.Text ) )
      {
        this.label_duplicate.Text = "※重複しています";
        this.label_duplicate.Visible = true;
        this.button_ok.Enabled = false;
      }
      else
      {
        this.label_duplicate.Visible = false;
        this.button_ok.Enabled = true;
      }
    }

    private void AddCommandForm_Load( object sender, EventArgs e )
    {

    }

    private void button_ok_Click( object sender, EventArgs e )
    {
      // 登録リストに登録
      if( Program.SettingForm.CommandDicTmp.ContainsKey( this.textBox_command.Text ) )
      {
        // The name was already checked while typing, but it is checked again here because OK can
        // still be clicked before any TextChanged check has run.
        MessageBox.Show( this, "コマンド名が重複しています", "登録エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }
      // The target file is checked only on OK; the folder and arguments are never checked.
      if( string.IsNullOrEmpty( this.textBox_target.Text ) )
      {
        MessageBox.Show( this, "ファイルが指定されていません", "登録エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }
      // File.Exists is false for a folder path, so only an existing file can be registered.
      if( !File.Exists( this.textBox_target.Text ) )
      {
        MessageBox.Show( this, "ファイルが存在しません\n" + this.textBox_target.Text, "登録エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }

      // Every check has passed at this point, so exactly one entry is added per successful OK.
      CommandInfo ci = new CommandInfo();
      ci.Name = this.textBox_command.Text;
      ci.Target = this.textBox_target.Text;
      ci.Path = this.textBox_path.Text;
      ci.Arguments = this.textBox_arguments.Text;
      // An empty comment is stored as null rather than as an empty string.
      ci.Comment = ( this.textBox_comment.Text.Length == 0 ) ? null : this.textBox_comment.Text;

      // Adds to the temporary dictionary and list, the same dictionary the name checks search.
      Program.AddCommand( Program.SettingForm.CommandDicTmp, Program.SettingForm.CommandListTmp, ci );
      // The list is reloaded first, so the new entry exists in the view when it is selected by
      // name.
      Program.SettingForm.ReadCommandList( true );
      Program.SettingForm.RequestCommandListViewSelect( ci.Name );

      // Ends the dialog with OK (ShowDialog hides the form), as Cancel ends it with Cancel.
      this.DialogResult = DialogResult.OK;
    }

    private void button_cancel_Click( object sender, EventArgs e )
    {
      // The button's DialogResult is already Cancel, so closing ends the dialog with that result.
      this.Close();
    }

    private void AddCommandForm_DragEnter( object sender, DragEventArgs e )
    {
      // Setting no effect for other data keeps the drop cursor disabled, so DragDrop is not raised
      // for it.
      if( e.Data.GetDataPresent( DataFormats.FileDrop ) )
      {
        // Only file drops are given an effect, so other data cannot be dropped onto the form.
        e.Effect = DragDropEffects.Copy;
      }
    }

    private void AddCommandForm_DragDrop( object sender, DragEventArgs e )
    {
      // Only the first dropped file is used; the rest are ignored.
      string[] filenames = (string[])e.Data.GetData( DataFormats.FileDrop );

      // An empty drop returns without changing the fields.
      if( filenames == null || filenames.Length == 0 ) return;

      // 最初の1件以外は無視する
      this.SetSelectedFile( filenames[0] );
    }

    private void AddCommandForm_VisibleChanged(object sender, EventArgs e)
    {
      // VisibleChanged also fires when the form is hidden, and only showing it brings it to the
      // front.
      if( this.Visible )
      {
        // 絶対前面に出す
        Program.ForceForegroundWindow( this.Handle );
      }
    }
  }
}
