using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer.Track
{
	/// <summary>
	/// Two diagrams of a report: a pie of the counts by country or by link on the left, with its
	/// legend, and a line of the counts a day on the right.
	/// </summary>
	public class GraphTrackReportsBox : UserControl
	{
		public string PieDiagramName = "";
		public string LineDiagramName = "";
		private TracksData pieData = new TracksData( 0 );
		private TracksData lineData = new TracksData( 0 );
		private static Color[] colors = { Color.SteelBlue, Color.OrangeRed, Color.SeaGreen, Color.Goldenrod, Color.MediumOrchid, Color.Teal, Color.Peru, Color.SlateGray };

		public GraphTrackReportsBox()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
		}

		public void InitPieDiagramByCountry( TracksData data )
		{
			pieData = data;
			Invalidate();
		}

		public void InitPieDiagramByLink( TracksData data )
		{
			pieData = data;
			Invalidate();
		}

		public void InitLineDiagram( TracksData data )
		{
			lineData = data;
			Invalidate();
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );
			Graphics g = e.Graphics;
			// Pie diameter is the smaller of a quarter of the width and the height less 40, but at
			// least 10. At 600 by 300, half is 300 and size is 150.
			int half = Width / 2, size = Math.Max( 10, Math.Min( half / 2, Height - 40 ) );
			g.DrawString( PieDiagramName, Font, Brushes.Black, 4, 4 );
			g.DrawString( LineDiagramName, Font, Brushes.Black, half + 4, 4 );

			int total = 0;
			for ( int i = 0; i < pieData.Count; i++ )
				total += pieData[i].ArgValue;
			// GDI+ measures angles clockwise from three o'clock, so -90 starts at twelve.
			float angle = -90;
			// Skipped when the counts add up to zero.
			for ( int i = 0; i < pieData.Count && total > 0; i++ )
			{
				// Counts 1 and 3 sweep 90 and 270 degrees.
				float sweep = 360f * pieData[i].ArgValue / total;
				using ( Brush brush = new SolidBrush( colors[i % colors.Length] ) )
				{
					g.FillPie( brush, 8, 24, size, size, angle, sweep );
					g.FillRectangle( brush, size + 16, 24 + i * 16, 10, 10 );
				}
				g.DrawString( pieData[i].Argument + " (" + pieData[i].ArgValue + ")", Font, Brushes.Black, size + 30, 20 + i * 16 );
				angle += sweep;
			}

			Rectangle area = new Rectangle( half + 30, 24, half - 40, Height - 48 );
			if ( area.Width < 10 || area.Height < 10 )
				return;
			g.DrawLine( Pens.Gray, area.Left, area.Bottom, area.Right, area.Bottom );
			g.DrawLine( Pens.Gray, area.Left, area.Top, area.Left, area.Bottom );
			// Starting at 1 keeps all-zero data on the axis instead of dividing by zero.
			int max = 1;
			for ( int i = 0; i < lineData.Count; i++ )
				max = Math.Max( max, lineData[i].ArgValue );
			g.DrawString( max.ToString(), Font, Brushes.Black, half + 4, area.Top );
			PointF last = PointF.Empty;
			for ( int i = 0; i < lineData.Count; i++ )
			{
				// A single point sits in the middle; otherwise the points run from the left edge
				// to the right. Five points over 200 pixels stand 50 apart.
				float x = area.Left + ( lineData.Count == 1 ? area.Width / 2f : i * area.Width / ( float ) ( lineData.Count - 1 ) );
				PointF p = new PointF( x, area.Bottom - area.Height * lineData[i].ArgValue / ( float ) max );
				if ( i > 0 )
					g.DrawLine( Pens.SteelBlue, last, p );
				g.FillEllipse( Brushes.SteelBlue, p.X - 3, p.Y - 3, 6, 6 );
				g.DrawString( lineData[i].Argument, Font, Brushes.Black, x - 20, area.Bottom + 2 );
				last = p;
			}
		}
	}
}
