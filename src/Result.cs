/*
 * Holds the current selection for a profile plot: result files, chosen file, plot type, data type,
 * time, title and group. Each setter stores the value and then raises PropertyChanged, so bound
 * views can refresh. It notifies even when the new value equals the old one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LANNOLOR.Chart.ProfilePlot.Res1D;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class Result : INotifyPropertyChanged
    {
        /// <summary>
        /// The file list and the two strings start non-null, so bindings can read them before
        /// anything is set. The other selections keep their type defaults.
        /// </summary>
        public Result()
        {
            ResultFiles = new List<TsFileProperties>();
            PlotTitle = string.Empty;
            PlotGroup = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private IList<TsFileProperties> _resultFiles;
        /// <summary>
        /// Only assigning a new list raises PropertyChanged; adding or removing items inside the
        /// list raises nothing from this class.
        /// </summary>
        public IList<TsFileProperties> ResultFiles
        {
            get { return this._resultFiles; }
            set
            {
                this._resultFiles = value;
                NotifyPropertyChanged();
            }
        }

        private TsFileProperties _currentResultFile;
        public TsFileProperties CurrentResultFile
        {
            get { return this._currentResultFile; }
            set
            {
                this._currentResultFile = value;
                NotifyPropertyChanged();
            }
        }

        private Res1DPlotType _currentResultPlotType;
        public Res1DPlotType CurrentResultPlotType
        {
            get { return _currentResultPlotType; }
            set {
                this._currentResultPlotType = value;
                NotifyPropertyChanged();
            }
        }

        private TsItemSet _currentResultDataType;
        public TsItemSet CurrentResultDataType
        {
            get { return _currentResultDataType; }
            set
            {
                _currentResultDataType = value;
                NotifyPropertyChanged();
            }
        }

        private DateTime _currentResultDateTime;
        /// <summary>
        /// Starts at DateTime.MinValue until a time is chosen.
        /// </summary>
        public DateTime CurrentResultDateTime
        {
            get { return _currentResultDateTime; }
            set
            {
                _currentResultDateTime = value;
                NotifyPropertyChanged();
            }
        }
        private string _plotTitle;
        public string PlotTitle
        {
            get { return _plotTitle; }
            set
            {
                _plotTitle = value; 
                NotifyPropertyChanged();
            }
        }
        private string _plotGroup;
        public string PlotGroup
        {
            get { return _plotGroup; }
            set
            {
                _plotGroup = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling setter's property name, so each setter notifies
        /// under its own name without passing a string. When no handler is attached, nothing is
        /// raised.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
