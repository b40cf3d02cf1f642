using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;




namespace Aoe2fix
{
	public class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Filled by EnumOpenedFolder and emptied by ReOpenFolder.
		/// </summary>
		private ArrayList OpenedFolder=new ArrayList();
		private System.Windows.Forms.Label lblDesc;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.LinkLabel lblVisit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormMain_Load(object sender, System.EventArgs e)
		{

		}

    

	    private void  EnumOpenedFolder()
	    {
	
		    OpenedFolder.Clear( );
		    Shell32.Shell shell32=new Shell32.ShellClass();
		
		    SHDocVw.IShellWindows  shellWindows=(SHDocVw.IShellWindows)shell32.Windows(); 
            foreach(SHDocVw.IWebBrowserApp wApp in shellWindows)
            {
               if(wApp.LocationURL.StartsWith("file://"))
		            OpenedFolder.Add(wApp.LocationURL)	;
            }
			
	    }

	    private  void ReOpenFolder()
	    {
	        Shell32.Shell shell32=new Shell32.ShellClass();
		    foreach(string  path in OpenedFolder)
		            shell32.ShellExecute(path,null,null, "open",ProcessWindowStyle.Minimized) ;
		    OpenedFolder.Clear( );
		
	    }

	    /// <summary>
	    /// Returns false if the process fails to start or a nonzero wait times out. A zero wait
	    /// blocks until exit, and waitfor false returns true right after starting.
	    /// </summary>
	    private   bool  execCmd(string  cmd, string  args,bool   waitfor,int  milliseconds)
	    {
		    Process p = null;
		    try 
		    {		
			    ProcessStartInfo psi = new  ProcessStartInfo(cmd,args);
			    psi.WindowStyle = ProcessWindowStyle.Hidden;
			    p = Process.Start(psi);
			    if (waitfor)
			    {		
			        if (milliseconds==0)
			        {
					    p.WaitForExit();
				    }
			        else
			        {
					    // For example, 5000 waits up to five seconds and returns false if the
					    // process is still running.
					    return  p.WaitForExit(milliseconds);
				    }
			    }
		    }	
		    catch (Exception)
		    {
			    return false;
		    }
		    finally
		    {
			    if(p!=null)
			    {
				    p.Close();
				    p.Dispose();
			    }
		    }
		     return true;
	    }
		private void btnStart_Click(object sender, System.EventArgs e)
		{
		    // Blocks a second run while the game is running. The finally block re-enables the
		    // button on every path, including early returns.
		    btnStart.Enabled=false;
		    try
		    {	
		        // Must run before explorer is killed, because the shell windows close with it.
		        EnumOpenedFolder();		
			    string  gameExec=Application.StartupPath + "\\age2.exe";
			    if(!System.IO.File.Exists(gameExec)  )
			    {
			        gameExec=Application.StartupPath + "\\age2_x1.exe";
			    }
			    if(!System.IO.File.Exists(gameExec)  )
			    {
				    MessageBox.Show( "找不到游戏执行文件！","错误");
				    return;
    					
			    }
			    if(!execCmd("taskkill.exe" ,"/F /IM explorer.exe",true,5000))
			    {
				    MessageBox.Show( "游戏补丁执行失败！","错误");
				    return;
    						
			    }
			    // A failure here is only reported, so explorer is still restarted below.
			    if(!execCmd(gameExec,"",true,0))
			    {
				    MessageBox.Show( "游戏补丁执行失败！","错误");
			    }					
				
			    // Starting explorer through cmd lets cmd exit at once while explorer keeps
			    // running.
			    if(!execCmd("cmd.exe" ,"/c start explorer.exe",true,5000))
			    {
				    MessageBox.Show( "游戏补丁执行失败！","错误");
			    }
			    ReOpenFolder();
		    }
		    finally
		    {
    			
    			
			
			    btnStart.Enabled=true;
		    }
			
		}

		private void lblVisit_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
		    execCmd("http://www.vendor.example","",false,0);
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    if( disposing )
		    {
			    if (components != null) 
			    {
				    components.Dispose();
				    
			    }
		    }
		    base.Dispose( disposing );
		}
		
		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.lblDesc = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.lblVisit = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblDesc
            // 
            this.lblDesc.ForeColor = System.Drawing.Color.Red;
            this.lblDesc.Location = new System.Drawing.Point(23, 9);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(313, 32);
            this.lblDesc.TabIndex = 0;
            this.lblDesc.Text = "本补丁解决帝国2在Windows7下绿地和海水变花的问题，将此补丁拷贝到age2.exe或age2_X1.exe目录下运行即可";
            this.lblDesc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(136, 59);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "运行游戏";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblVisit
            // 
            this.lblVisit.AutoSize = true;
            this.lblVisit.Location = new System.Drawing.Point(23, 100);
            this.lblVisit.Name = "lblVisit";
            this.lblVisit.Size = new System.Drawing.Size(305, 12);
            this.lblVisit.TabIndex = 2;
            this.lblVisit.TabStop = true;
            this.lblVisit.Text = "Fabrikam出品 更多精彩访问:http://www.vendor.example";
            this.lblVisit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblVisit_LinkClicked);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 132);
            this.Controls.Add(this.lblVisit);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.lblDesc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "帝国2征服者Windows7花屏补丁1.0";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
