namespace Common
{
	/// <summary>
	/// Берет на себя управление закладками для переключения вида
	/// </summary>
	public class TabsHelper
	{
		#region				-------------- Данные ---------------

		public int				curTab = -1;								// индекс активной в данный момент закладки
		public int				prevTab = -2;								// индекс предыдущей закладки
		public string			curTabName;									// id текущей закладки

		private System.Windows.Forms.Control[][]	tc;								// список элементов по закладкам
		private string[]		names;										// имена закладок
		private DevExpress.XtraTab.XtraTabControl tabControl;				// контейнер с закладками
		private System.Windows.Forms.Panel panel;							// куда переносить контрлы с закладок

		#endregion			-------------- Данные ---------------


		#region				------------ Конструкторы -----------

		/// <summary>
		/// Конструктор
		/// </summary>
		///<param name="tabControl"> компонент закладок</param>
		///<param name="panel"> основная панель</param>
		public TabsHelper(System.Windows.Forms.Form form, DevExpress.XtraTab.XtraTabControl tabControl, System.Windows.Forms.Panel panel)
		{
			this.tabControl = tabControl;
			this.panel = panel;

			// уменьшаем размер формы
			if(form != null)
			{
				// The height shrinks by 21 px (18 for the tab header plus 3) and the width by 6.
				form.Height = form.Height - 18 - 3;		// 18 = высота шапки закладки
				form.Width  = form.Width  - 6;		// 3 = стандартная рамка формы
			}

			// прячем закладки
			((System.Windows.Forms.Control)tabControl).Visible = false;

			Init();
		}

		private void Init()
		{
			int i = 0;
			// Controls are copied into arrays before any are moved. Adding a control to the panel
			// removes it from its tab page, which would change the collection being enumerated.
			tc = new System.Windows.Forms.Control[tabControl.TabPages.Count][];
			names = new string[tabControl.TabPages.Count];
			foreach(DevExpress.XtraTab.XtraTabPage tp in tabControl.TabPages)
			{
				// Captions are kept by page index so ShowTab(string) can turn a caption into an
				// index.
				names[i] = ((System.Windows.Forms.Control)tp).Text;
				tc[i] = new System.Windows.Forms.Control[((System.Windows.Forms.Control)tp).Controls.Count];
				int j = 0;
				foreach(System.Windows.Forms.Control c in ((System.Windows.Forms.Control)tp).Controls)
				{
					tc[i][j] = c;
					j++;
				}
				i++;
			}
			
			// переносим все контроллы на другую форму
			i = 0;
			for(; i < tc.Length; i++)
			{
				for(int j = 0; j < tc[i].Length; j++)
				{
					try
					{
						// A control that fails to move is reported, and the remaining controls are
						// still moved.
						panel.Controls.Add(tc[i][j]);
						tc[i][j].Visible = false;
					}
					catch(System.Exception x)
					{
						ExMgr.Alert(x);
					}
				}
			}
		}

		#endregion			------------ Конструкторы -----------


		///<summary>
		/// Отразить закладку по индексу
		///</summary>
		///<param name="i"> индекс закладки</param>
		public void ShowTab(int i)
		{
			// Asking for the current index again does nothing and leaves prevTab unchanged.
			// Because curTab starts at -1, the first call has nothing to hide.
			if(i == curTab) return;
			prevTab = curTab;
			curTab = i;

			panel.SuspendLayout();
			// i must be from 0 to the page count minus 1, or the array access throws.
			for(int j = 0; j < tc[i].Length; j++)
			{
				tc[i][j].Visible = true;
				// Labels go to the back so the page's other controls stay on top of them on the
				// shared panel.
				if(tc[i][j] is System.Windows.Forms.Label) tc[i][j].SendToBack();
			}

			// prevTab is negative only until a page has been shown.
			if(prevTab >= 0)
			{
				for(int j = 0; j < tc[prevTab].Length; j++)
				{
					tc[prevTab][j].Visible = false;
				}
			}
			panel.ResumeLayout();
		}

		///<summary>
		/// отразить закладку по имени
		///</summary>
		///<param name="name">имя закладки</param>
		public void ShowTab(string name)
		{
			try
			{
				// запоминаем имя
				curTabName = name;

				for(int i = 0; i < tc.Length; i++)
				{
					// The match on the page caption is exact and case-sensitive, and the first
					// matching page wins. If nothing matches, the view stays as it was, but
					// curTabName still takes the new name.
					if(names[i] == name)
					{
						ShowTab(i);
						break;
					}
				}
			}
			catch(System.Exception x)
			{
				ExMgr.Error(x);
			}
		}
	}

	/// <summary>
	/// Берет на себя управление закладками для переключения вида
	/// </summary>
	public class TabsHelperOld
	{
		#region				-------------- Данные ---------------

		public int				curTab = -1;								// индекс активной в данный момент закладки
		public int				prevTab = -2;								// индекс предыдущей закладки
		public string			curTabName;									// id текущей закладки

		private System.Windows.Forms.Control[][]	tc;								// список элементов по закладкам
		private string[]		names;										// имена закладок
		private System.Windows.Forms.TabControl tabControl;				// контейнер с закладками
		private System.Windows.Forms.Panel panel;							// куда переносить контрлы с закладок

		#endregion			-------------- Данные ---------------


		#region				------------ Конструкторы -----------

		/// <summary>
		/// Конструктор
		/// </summary>
		///<param name="tabControl"> компонент закладок</param>
		///<param name="panel"> основная панель</param>
		public TabsHelperOld(System.Windows.Forms.Form form, System.Windows.Forms.TabControl tabControl, System.Windows.Forms.Panel panel)
		{
			this.tabControl = tabControl;
			this.panel = panel;

			// уменьшаем размер формы
			if(form != null)
			{
				form.Height = form.Height - 18 - 3;		// 18 = высота шапки закладки
				form.Width  = form.Width  - 6;		// 3 = стандартная рамка формы
			}

			// прячем закладки
			tabControl.Visible = false;

			Init();
		}

		private void Init()
		{
			int i = 0;
			// These are the same steps as TabsHelper, but for the standard TabControl. Controls
			// are copied first for the same reason.
			tc = new System.Windows.Forms.Control[tabControl.TabCount][];
			names = new string[tabControl.TabCount];
			foreach(System.Windows.Forms.TabPage tp in tabControl.TabPages)
			{
				names[i] = tp.Text;
				tc[i] = new System.Windows.Forms.Control[tp.Controls.Count];
				int j = 0;
				foreach(System.Windows.Forms.Control c in tp.Controls)
				{
					tc[i][j] = c;
					j++;
				}
				i++;
			}
			
			// переносим все контроллы на другую форму
			i = 0;
			for(; i < tc.Length; i++)
			{
				for(int j = 0; j < tc[i].Length; j++)
				{
					try
					{
						panel.Controls.Add(tc[i][j]);
						tc[i][j].Visible = false;
					}
					catch(System.Exception x)
					{
						ExMgr.Alert(x);
					}
				}
			}
		}

		#endregion			------------ Конструкторы -----------


		///<summary>
		/// Отразить закладку по индексу
		///</summary>
		///<param name="i"> индекс закладки</param>
		public void ShowTab(int i)
		{
			if(i == curTab) return;
			prevTab = curTab;
			curTab = i;

			panel.SuspendLayout();
			for(int j = 0; j < tc[i].Length; j++)
			{
				tc[i][j].Visible = true;
				if(tc[i][j] is System.Windows.Forms.Label) tc[i][j].SendToBack();
			}

			if(prevTab >= 0)
			{
				for(int j = 0; j < tc[prevTab].Length; j++)
				{
					tc[prevTab][j].Visible = false;
				}
			}
			panel.ResumeLayout();
		}

		///<summary>
		/// отразить закладку по имени
		///</summary>
		///<param name="name">имя закладки</param>
		public void ShowTab(string name)
		{
			try
			{
				// запоминаем имя
				curTabName = name;

				for(int i = 0; i < tc.Length; i++)
				{
					if(names[i] == name)
					{
						ShowTab(i);
						break;
					}
				}
			}
			catch(System.Exception x)
			{
				ExMgr.Error(x);
			}
		}
	}

}
