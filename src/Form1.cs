/*
 * Lets the user click polygon vertices on a picture box and then fills the polygon with a scanline
 * algorithm. Mouse clicks collect the points in vrcholy. obrys must run before kresli: it draws
 * the closed outline and turns each non-horizontal side into a hrana record in unmanaged memory.
 * kresli copies those records into a list sorted by ymin. It then walks the rows one at a time,
 * keeping a list of active edges and drawing red spans between sorted pairs of crossings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace zadanie12032008_pokus2
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button koniec;
		private System.Windows.Forms.Button kresli;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label error;
		private System.Drawing.Graphics grafika;
		private System.Drawing.Pen Pero1,Pero2;
		/// <summary>
		/// Holds the edges that cross the current row during a fill; kresli's row loop only ends
		/// once this list is empty again.
		/// </summary>
		private unsafe hrana* aktivne;
		/// <summary>
		/// Edge list built by obrys; it survives between fills so kresli can run again, and is
		/// freed when obrys rebuilds it.
		/// </summary>
		private unsafe hrana* hrany;
		/// <summary>
		/// Sorted copies whose ymin row has not yet been reached by the scan.
		/// </summary>
		private unsafe hrana* hrany2;
		private System.Collections.ArrayList vrcholy = new System.Collections.ArrayList();

		private System.Windows.Forms.Button vymaz;
		private System.Windows.Forms.Button obrys;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Form1()
        {
            InitializeComponent();
            grafika = pictureBox1.CreateGraphics();
            Pero1 = new Pen(Color.Black);
            Pero2 = new Pen(Color.Red);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.koniec = new System.Windows.Forms.Button();
            this.kresli = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.error = new System.Windows.Forms.Label();
            this.vymaz = new System.Windows.Forms.Button();
            this.obrys = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // koniec
            // 
            this.koniec.Location = new System.Drawing.Point(776, 72);
            this.koniec.Name = "koniec";
            this.koniec.Size = new System.Drawing.Size(88, 24);
            this.koniec.TabIndex = 0;
            this.koniec.Text = "koniec";
            this.koniec.Click += new System.EventHandler(this.koniec_Click);
            // 
            // kresli
            // 
            this.kresli.Location = new System.Drawing.Point(776, 24);
            this.kresli.Name = "kresli";
            this.kresli.Size = new System.Drawing.Size(88, 24);
            this.kresli.TabIndex = 1;
            this.kresli.Text = "kresli";
            this.kresli.Click += new System.EventHandler(this.kresli_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(776, 472);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // error
            // 
            this.error.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.error.Location = new System.Drawing.Point(0, 472);
            this.error.Name = "error";
            this.error.Size = new System.Drawing.Size(776, 32);
            this.error.TabIndex = 3;
            this.error.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // vymaz
            // 
            this.vymaz.Location = new System.Drawing.Point(776, 48);
            this.vymaz.Name = "vymaz";
            this.vymaz.Size = new System.Drawing.Size(88, 24);
            this.vymaz.TabIndex = 4;
            this.vymaz.Text = "vymaz";
            this.vymaz.Click += new System.EventHandler(this.vymaz_Click);
            // 
            // obrys
            // 
            this.obrys.Location = new System.Drawing.Point(776, 0);
            this.obrys.Name = "obrys";
            this.obrys.Size = new System.Drawing.Size(88, 24);
            this.obrys.TabIndex = 5;
            this.obrys.Text = "obrys";
            this.obrys.Click += new System.EventHandler(this.obrys_Click);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(864, 502);
            this.Controls.Add(this.obrys);
            this.Controls.Add(this.vymaz);
            this.Controls.Add(this.error);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.kresli);
            this.Controls.Add(this.koniec);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }
        #endregion

		private void koniec_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void vymaz_Click(object sender, System.EventArgs e)
		{
			grafika.Clear(Color.White);
			vrcholy.Clear();
		}

		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Vertices are kept in click order; the outline joins them in that order and closes
			// from the last back to the first.
			vrcholy.Add(new Point(e.X, e.Y));
			grafika.DrawRectangle(Pero1, e.X - 1, e.Y - 1, 2, 2);
		}

		private unsafe void obrys_Click(object sender, System.EventArgs e)
		{
			if (vrcholy.Count < 3)
			{
				error.Text = "treba kliknut aspon 3 vrcholy";
				return;
			}
			// Frees the previous outline's edges before building the new list.
			while (hrany != null)
			{
				hrana* h = hrany;
				hrany = h->dalsia;
				Marshal.FreeHGlobal((IntPtr)h);
			}
			for (int i = 0; i < vrcholy.Count; i++)
			{
				Point a = (Point)vrcholy[i], b = (Point)vrcholy[(i + 1) % vrcholy.Count];
				grafika.DrawLine(Pero1, a, b);
				// Horizontal sides are skipped, since they would divide by zero in dx.
				if (a.Y == b.Y)
					continue;
				// Orients each edge top to bottom, so that ymin < ymax and x starts at the upper
				// end.
				if (a.Y > b.Y)
				{
					Point c = a; a = b; b = c;
				}
				hrana* h = (hrana*)Marshal.AllocHGlobal(sizeof(hrana));
				h->ymin = a.Y;
				h->ymax = b.Y;
				h->x = a.X;
				// Gives the change in x per row; e.g. (2,1) to (8,4) gives 6/3 = 2.
				h->dx = (float)(b.X - a.X) / (b.Y - a.Y);
				h->dalsia = hrany;
				hrany = h;
			}
			vrcholy.Clear();
			error.Text = "";
		}

		private unsafe void kresli_Click(object sender, System.EventArgs e)
		{
			if (hrany == null)
			{
				error.Text = "najprv treba nakreslit obrys";
				return;
			}
			hrana* tabulka = null;
			for (hrana* h = hrany; h != null; h = h->dalsia)
			{
				hrana* k = (hrana*)Marshal.AllocHGlobal(sizeof(hrana));
				*k = *h;
				// Inserts through a pointer to the link; stepping past equal ymin keeps the list
				// ascending, so the first entry holds the row where scanning starts.
				hrana** p = &tabulka;
				while (*p != null && (*p)->ymin <= k->ymin)
					p = &(*p)->dalsia;
				k->dalsia = *p;
				*p = k;
			}
			hrany2 = tabulka;
			for (int y = tabulka->ymin; hrany2 != null || aktivne != null; y++)
			{
				while (hrany2 != null && hrany2->ymin == y)
				{
					hrana* h = hrany2;
					hrany2 = h->dalsia;
					h->dalsia = aktivne;
					aktivne = h;
				}
				System.Collections.ArrayList priesecniky = new System.Collections.ArrayList();
				hrana* zostava = null;
				for (hrana* h = aktivne, d; h != null; h = d)
				{
					d = h->dalsia;
					// Edges cover ymin up to but not including ymax, so a vertex shared by two
					// sides counts once. E.g. sides (0,0)-(10,10) and (0,0)-(0,10) give crossings
					// 0 and 5 at y=5 and none at y=10.
					if (h->ymax == y)
						Marshal.FreeHGlobal((IntPtr)h);
					else
					{
						priesecniky.Add(h->x);
						h->x += h->dx;
						h->dalsia = zostava;
						zostava = h;
					}
				}
				aktivne = zostava;
				priesecniky.Sort();
				// Sorted crossings pair up into inside spans; an unmatched last crossing is
				// ignored.
				for (int i = 0; i + 1 < priesecniky.Count; i += 2)
					grafika.DrawLine(Pero2, (float)priesecniky[i], y, (float)priesecniky[i + 1], y);
			}
			error.Text = "";
		}
	}

	/// <summary>
	/// One polygon edge: the rows it spans, its x at the current row, the x step per row, and the
	/// next link.
	/// </summary>
	unsafe struct hrana
	{
		public int ymin, ymax;
		public float x, dx;
		public hrana* dalsia;
	}
}
