/*
 * Designer for a WrAutoMeasurement activity that refreshes its expanded view whenever the activity
 * raises Changed. Loading fetches the activity from the model item and subscribes to Changed;
 * unloading unsubscribes and removes the designer from a static instance list.
 */
using Peldetix.Toolbox.Module.Sequence.Statements;
using System;
using System.Activities.Presentation;
using System.Collections.Generic;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.Design
{
    public partial class WrAutoMeasurementDesign : ActivityDesigner
    {
        private WrAutoMeasurement activity;
        /// <summary>
        /// Each designer is added on construction and removed on its own unload.
        /// </summary>
        private static List<WrAutoMeasurementDesign> instances;

        static WrAutoMeasurementDesign()
        {
            instances = new List<WrAutoMeasurementDesign>();
        }
        public WrAutoMeasurementDesign()
        {
            InitializeComponent();
            instances?.Add(this);
            this.Loaded += WrAutoMeasurementDesign_Loaded;
            this.Unloaded += WrAutoMeasurementDesign_Unloaded;
        }

        private void WrAutoMeasurementDesign_Loaded(object sender, RoutedEventArgs e)
        {
            activity = (WrAutoMeasurement)this.ModelItem.GetCurrentValue();
            // The Loaded handler detaches itself so the Changed subscription below is made only
            // once.
            this.Loaded -= WrAutoMeasurementDesign_Loaded;
            activity.Changed += activity_Changed;
        }

        private void activity_Changed(object sender, EventArgs e)
        {
            if (this.ExpandState)
            {
                // Collapsing and re-expanding rebuilds the expanded view from the changed
                // activity; collapsed designers are left as they are.
                this.ExpandState = false;
                this.ExpandState = true;
            }
        }

        private void WrAutoMeasurementDesign_Unloaded(object sender, RoutedEventArgs e)
        {
            instances?.Remove(this);
            activity.Changed -= activity_Changed;
            this.Unloaded -= WrAutoMeasurementDesign_Unloaded;
        }
    }
}
