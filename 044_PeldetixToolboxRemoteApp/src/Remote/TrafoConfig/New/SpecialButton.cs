/*
 * Draws a round dial control: a filled circle with option labels spaced evenly around it and a
 * triangular pointer aimed at the selected option. Options come as an ArrayList of ButtonValueType
 * entries, and the selection is held as an id string. A click inside the circle steps to the next
 * selectable option. A press outside the circle starts a drag, and the release picks the option
 * whose sector holds the release angle. When bound through DataBindings to a DataRow column, the
 * id is read from the row on binding and written back on each change, and three events report
 * changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New
{
 public class SpecialButton : System.Windows.Forms.Control
	{
		private System.ComponentModel.IContainer components;
		private EventHandler ValueChangedHandler;
		private EventHandler ValueChangedClickHandler;
		private EventHandler ValueChangedSetHandler;
		/// <summary>
		/// Set when a binding is added; SetValues writes the selected id into this row at column
		/// _column.
		/// </summary>
		private DataRow _source;
		private string _column;
		private string selectedId;
		private Font FntArial = new Font("Arial", 12,FontStyle.Bold);
		/// <summary>
		/// Comma-joined ids of the selectable entries, for example ",A,C" for entries A, B (not
		/// selectable) and C; SetNewId checks an id with a plain substring search on this string.
		/// </summary>
		private ArrayList _buttonValues;
		private bool _mousemoving = false;
		/// <summary>
		/// Recomputed on every paint; OnMouseDown uses half its width as the radius of the inner
		/// click area.
		/// </summary>
		private Rectangle rectButton = new Rectangle();
		/// <summary>
		/// Degrees in the range 0 to 360, measured from the positive x axis toward screen-down, as
		/// getCircleAngle produces.
		/// </summary>
		private double CurrentMouseAngle = 0;
        private string _possibleButtons = string.Empty;

		public SpecialButton()
		{
			this.InitializeComponent();
			this.DataBindings.CollectionChanged += new CollectionChangeEventHandler(this.DataBindings_CollectionChanged);
			EnabledChanged+=new EventHandler(SpecialButton_EnabledChanged);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The accessors are synchronized on the instance and combine or remove delegates on the
		/// private field.
		/// </summary>
		public event System.EventHandler ValueChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ValueChangedHandler=(System.EventHandler)System.Delegate.Combine(this.ValueChangedHandler,value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ValueChangedHandler=(System.EventHandler)System.Delegate.Remove(this.ValueChangedHandler,value);
			}
		}
		public event System.EventHandler ValueChangedClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ValueChangedClickHandler=(System.EventHandler)System.Delegate.Combine(this.ValueChangedClickHandler,value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ValueChangedClickHandler=(System.EventHandler)System.Delegate.Remove(this.ValueChangedClickHandler,value);
			}
		}
		public event System.EventHandler ValueChangedSet
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ValueChangedSetHandler=(System.EventHandler)System.Delegate.Combine(this.ValueChangedSetHandler,value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ValueChangedSetHandler=(System.EventHandler)System.Delegate.Remove(this.ValueChangedSetHandler,value);
			}
		}
		public struct ButtonValueType 
		{
			public string id;
			public string text;
			public bool selectable;
		}



		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.PageUnit = GraphicsUnit.Pixel;
			g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			BackColor=Parent.BackColor;
			Color Colordeactive =SystemColors.AppWorkspace;//deactive 
			Color Colorforeground=Color.Black; //foreground
			Pen pen;
			if(Enabled)
				pen = new Pen(Colorforeground);
			else
				pen = new Pen(Colordeactive);
			Brush brush = new SolidBrush(pen.Color);
			
			//aussen ring
			rectButton=new Rectangle();
			// The circle's diameter is half the control width, centred in the control; for a width
			// of 200 it is 100 across with X at 50.
			rectButton.Width=Convert.ToInt32(((Convert.ToDouble(Width)/100)*50));
			rectButton.Height=rectButton.Width;
			rectButton.X=Width/2-(rectButton.Width/2);
			rectButton.Y=Height/2-(rectButton.Height/2);
			g.FillEllipse(brush,rectButton);

			double StartAngle=0;
			try
			{
				Point middle = new Point(Width/2,Height/2);
				// Each entry's share of the full turn in radians: 360/count degrees times pi/180,
				// so four entries give about 1.5708.
				double anglesize=(double)360/_buttonValues.Count*0.017453292519943295;
				double angle=-90-((double)anglesize/2);
				foreach(ButtonValueType bv in _buttonValues)
				{
					double newangle=angle;
					SizeF size=g.MeasureString(bv.text,FntArial);
					PointF newpoint=new PointF();
					// Each label is centred on a point 52 pixels from the middle at its angle, by
					// subtracting half the measured text size.
					newpoint.X=(middle.X + Convert.ToInt32(Math.Cos(newangle) * 52)-(float)(size.Width/2));
					newpoint.Y=(middle.Y + Convert.ToInt32(Math.Sin(newangle) * 52)-(float)(size.Height/2));
					Brush brushtext=brush;
					if(!bv.selectable)
						brushtext=new SolidBrush(Colordeactive);
					g.DrawString(bv.text,FntArial,brushtext,newpoint);
					// Remembers the radian angle of the selected entry's label so that the pointer
					// aims at it when no drag is in progress.
					if(bv.id==selectedId)
						StartAngle=newangle;
					angle+=(anglesize);
				}



				double Arrow=0;
				if(_mousemoving)
					Arrow=(double)CurrentMouseAngle*0.017453292519943295;
				else
					Arrow=StartAngle;

				// The triangle's tip lies 47 pixels out along Arrow, and its two base corners lie
				// 30 pixels out at plus and minus a quarter turn.
				Point[] points = new Point[3];
				double nebenangle=(Math.PI/2);
				points[0]=new Point(Convert.ToInt32(middle.X + Math.Cos(Arrow) * 47),Convert.ToInt32(middle.Y + Math.Sin(Arrow) * 47));
                    points[1]=new Point(Convert.ToInt32(middle.X + Math.Cos(Arrow-nebenangle) * 30),Convert.ToInt32(middle.Y + Math.Sin(Arrow-nebenangle) * 30));
                        points[2]=new Point(Convert.ToInt32(middle.X + Math.Cos(Arrow+nebenangle) * 30),Convert.ToInt32(middle.Y + Math.Sin(Arrow+nebenangle) * 30));
                        g.FillPolygon(brush,points);
			}
			catch{}
			g.Dispose();
			base.OnPaint(e);
		}
		#region property
		public System.Collections.ArrayList ButtonValues 
		{
			set 
			{
				_buttonValues=value;
                // The selectable-id string is rebuilt only while it is null or empty, so a later
                // assignment keeps the old ids unless ClearButtonValues ran first. SetNewId then
                // moves the current selection onto a valid entry.
                if (string.IsNullOrEmpty(_possibleButtons) && (ButtonValues != null))
                 {
                    _possibleButtons = string.Empty;
                    foreach (ButtonValueType tmpButtonValueType in _buttonValues)
                    {    
			            if (tmpButtonValueType.selectable)
			            {
                            _possibleButtons = _possibleButtons + "," + tmpButtonValueType.id;
			            }    
                    }    
			        SetNewId(selectedId);
			        Refresh();
			    }
		    }	
		    get 
		    {
                return(_buttonValues);
		    }
	    }
	    #endregion

	    /// <summary>
	    /// Resets both fields so that the next ButtonValues assignment rebuilds the selectable-id
	    /// string.
	    /// </summary>
	    public void ClearButtonValues()
	    {
	        _buttonValues = null;
            _possibleButtons = null;
        }

        #region private Method
        /// <summary>
        /// With no binding, _source is null and the write throws, so the catch skips ValueChanged;
        /// the control repaints in either case.
        /// </summary>
        private void SetValues()
		{
			try 
			{
				_source[_column] = GetCurrentId();
                if (ValueChangedHandler != null)
                    ValueChangedHandler(this, new System.EventArgs());
		    }
			catch{}
			Refresh();
		}
		#endregion

		#region public Method
        public string GetCurrentId()
        {
            return (selectedId);
        }

    	public void SetNewId(string Id)
		{
			string old=this.selectedId;
            if (Id == null)
                Id = string.Empty;
			// A null, empty or unknown id falls back to the first selectable entry; if no entry is
			// selectable, selectedId stays as it was.
			if(Id==string.Empty || !_possibleButtons.Contains(Id))
			{
				foreach(ButtonValueType tmpButtonValueType in _buttonValues)
				{
				    //find the first selectable one
				    if (tmpButtonValueType.selectable)
				    {
				        selectedId = tmpButtonValueType.id;
				        break;
				    }
				}
			}
			else
				selectedId=Id;

			// Writes to the row and raises the events only when the selection actually changed.
			if(old!=selectedId)
			{
				SetValues();
			    if (ValueChangedSetHandler != null) ValueChangedSetHandler(this, new System.EventArgs());
			    if (ValueChangedHandler != null) ValueChangedHandler(this, new System.EventArgs());
			}
		}
		#endregion

		#region Winding Maths
		private double getCircleAngle(Point _mouse, Point _middle)
		{
			// Atan2 gives -180 to 180 degrees, and getRadius shifts negative values up by 360. A
			// point straight above the centre gives -90, which becomes 270.
			return(getRadius(Math.Atan2((double)_mouse.Y - (double)_middle.Y, (double)_mouse.X - (double)_middle.X)*57.29577951308232 ));
		}
		private double getCircleAbstand(Point _mouse)
		{
			Point middle = new Point(Width/2,Height/2); 
			double x=Math.Abs(middle.X - _mouse.X);
			double y=Math.Abs(middle.Y - _mouse.Y);
			return(Math.Sqrt(Math.Pow(x,2)+Math.Pow(y,2)));
		}
		/// <summary>
		/// Wraps by one turn only, so results land in 0 to 360 just for inputs between -360 and
		/// 720.
		/// </summary>
		private double getRadius(double Radius)
		{
			if(Radius>360)
				return(Radius-360);
			if(Radius<0)
				return(Radius+360);
			else
				return(Radius);
		}
		#endregion

		#region Events

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if(_mousemoving) 
			{
				_mousemoving=false;
				CurrentMouseAngle=getCircleAngle(new Point(e.X,e.Y),new Point(Width/2,Height/2));
				// Sectors are sizeangle degrees wide and start at -90 minus one and a half
				// sectors. With four entries, the first sector runs from 135 to 225. A sector
				// whose end passes 360, such as 315 to 405, also matches angles below end minus
				// 360. Angles exactly on a boundary match no sector.
				double sizeangle=(double)360/_buttonValues.Count;
				double StartAngle=getRadius(-90-(sizeangle*1.5));
				foreach(ButtonValueType bv in _buttonValues)
				{
					double EndAngle=StartAngle+sizeangle;
					if((CurrentMouseAngle>StartAngle && CurrentMouseAngle<EndAngle) 
						|| ((CurrentMouseAngle<(EndAngle-360))&&(EndAngle>360)))
					{
						SetNewId(bv.id);
						Refresh();
						if(ValueChangedClickHandler != null)
							ValueChangedClickHandler(this, new System.EventArgs());
						break;
					}
					StartAngle=getRadius(StartAngle+sizeangle);
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if(_mousemoving) 
			{
				CurrentMouseAngle=getCircleAngle(new Point(e.X,e.Y),new Point(Width/2,Height/2));
				this.Invalidate();
			}
			base.OnMouseMove (e);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			CurrentMouseAngle=getCircleAngle(new Point(e.X,e.Y),new Point(Width/2,Height/2));
			// Ok ? in der Mitte ?

			if((rectButton.Width/2)>=getCircleAbstand(new Point(e.X,e.Y)))
			{
                 for(int i=0;i<_buttonValues.Count;i++)
				{
					if(((ButtonValueType)_buttonValues[i]).id==selectedId) 
					{
						//find first selectable one
						int x=i+1;
                         for(bool found=false;(x!=i)&&(!found);x++)
						{
						    if(x==_buttonValues.Count)
								x=0;
							if(((ButtonValueType)_buttonValues[x]).selectable)
							{
                                 selectedId=((ButtonValueType)_buttonValues[x]).id;
								found=true;
							}
						}
						SetValues();
						if(ValueChangedClickHandler != null)
							ValueChangedClickHandler(this, new System.EventArgs());
						this.Refresh();
						// Returns early, so base.OnMouseDown is not called for a click that
						// advanced the selection.
						return;
					}
				}
			}
			else
				_mousemoving=true;

			base.OnMouseDown(e);
		}

		private void SpecialButton_EnabledChanged(object sender, EventArgs e)
		{
			Refresh();
		}
		private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			if(e.Action==CollectionChangeAction.Add)
			{
				// The cast requires the binding's DataSource to be a DataRow. The row value
				// becomes the selected id without being checked against the list.
				Binding bind=(Binding)e.Element;
				_source=(DataRow)bind.DataSource;
				_column=bind.BindingMemberInfo.BindingMember;
				selectedId=_source[_column].ToString();
                if (ValueChangedHandler!=null)
					ValueChangedHandler(this,new EventArgs());
                if (ValueChangedSetHandler != null)
                    ValueChangedSetHandler(this, new EventArgs());
                Refresh();
			}
		}

		/// <summary>
		/// Creates the container that Dispose releases.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

	}

}
