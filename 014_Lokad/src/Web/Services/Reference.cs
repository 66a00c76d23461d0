namespace Lokad.Web.Services {
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TimeSeriesSoap", Namespace="lokad.com/ws")]
    public partial class TimeSeries : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        /// <remarks/>
        public TimeSeries() {
            this.Url = "http://ws.timeseries.example/TimeSeries.asmx";
        }
        
        public AuthHeader AuthHeaderValue {
            get {
                return this.authHeaderValueField;
            }
            set {
                this.authHeaderValueField = value;
            }
        }
        
        // Service limits on the size of one call.
        public int MaxTimeSeries { get { return 100; } }
        public int MaxTimeValues { get { return 100000; } }
        public int MaxDeleteSerieNames { get { return 100; } }
        public int MaxDeleteTasks { get { return 100; } }
        public int MinPastPeriods { get { return 1; } }
        public int MaxPastPeriods { get { return 1000; } }
        public int MinFuturePeriods { get { return 1; } }
        public int MaxFuturePeriods { get { return 100; } }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/IsAuthenticated", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsAuthenticated() {
            object[] results = this.Invoke("IsAuthenticated", new object[0]);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/SetPartner", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetPartner(long partnerId) {
            this.Invoke("SetPartner", new object[] {
                        partnerId});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/GetAllSerieNames", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetAllSerieNames() {
            object[] results = this.Invoke("GetAllSerieNames", new object[0]);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/GetAllTaskNames", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetAllTaskNames(string separator) {
            object[] results = this.Invoke("GetAllTaskNames", new object[] {
                        separator});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/AddSeries", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddSeries(TimeSerie[] series) {
            this.Invoke("AddSeries", new object[] {
                        series});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/UpdateSeries", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSeries(TimeSerie[] series) {
            this.Invoke("UpdateSeries", new object[] {
                        series});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/UpdateSerieSegments", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateSerieSegments(string[] serieNames, TimeValue[][] segments) {
            this.Invoke("UpdateSerieSegments", new object[] {
                        serieNames,
                        segments});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/DeleteSeries", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSeries(string[] serieNames) {
            this.Invoke("DeleteSeries", new object[] {
                        serieNames});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/AddTasks", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddTasks(string[] serieNames, Task[] tasks) {
            this.Invoke("AddTasks", new object[] {
                        serieNames,
                        tasks});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/UpdateTasks", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateTasks(string[] serieNames, Task[] tasks) {
            this.Invoke("UpdateTasks", new object[] {
                        serieNames,
                        tasks});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/DeleteTasks", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteTasks(string[] serieNames, string[] taskNames) {
            this.Invoke("DeleteTasks", new object[] {
                        serieNames,
                        taskNames});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("lokad.com/ws/GetForecasts", RequestNamespace="lokad.com/ws", ResponseNamespace="lokad.com/ws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TimeSerie[] GetForecasts(string[] serieNames, string[] taskNames) {
            object[] results = this.Invoke("GetForecasts", new object[] {
                        serieNames,
                        taskNames});
            return ((TimeSerie[])(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="lokad.com/ws")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="lokad.com/ws", IsNullable=false)]
    public partial class AuthHeader : System.Web.Services.Protocols.SoapHeader {
        
        public AuthHeader() {
        }
        
        public AuthHeader(string userName, string password) {
            this.UserName = userName;
            this.Password = password;
        }
        
        /// <remarks/>
        public string UserName;
        
        /// <remarks/>
        public string Password;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="lokad.com/ws")]
    public partial class TimeSerie {
        
        public TimeSerie() {
        }
        
        public TimeSerie(string name, TimeValue[] timeValues) {
            this.Name = name;
            this.TimeValues = timeValues;
        }
        
        /// <remarks/>
        public string Name;
        
        /// <remarks/>
        public int UtcOffset;
        
        /// <remarks/>
        public TimeValue[] TimeValues;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="lokad.com/ws")]
    public partial class TimeValue {
        
        public TimeValue() {
        }
        
        public TimeValue(System.DateTime time, double value) {
            this.Time = time;
            this.Value = value;
        }
        
        /// <remarks/>
        public System.DateTime Time;
        
        /// <remarks/>
        public double Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="lokad.com/ws")]
    public partial class Task {
        
        /// <remarks/>
        public string Name;
        
        /// <remarks/>
        public Aggregator Aggregator;
        
        /// <remarks/>
        public Period Period;
        
        /// <remarks/>
        public int PastPeriods;
        
        /// <remarks/>
        public int FuturePeriods;
        
        /// <remarks/>
        public string PeriodStart;
    }
    
    /// <remarks/>
    public partial class GetAllTaskNamesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetAllTaskNamesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string[] Result { get { this.RaiseExceptionIfNecessary(); return ((string[])(this.results[0])); } }
    }
    
    /// <remarks/>
    public partial class GetAllSerieNamesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetAllSerieNamesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string[] Result { get { this.RaiseExceptionIfNecessary(); return ((string[])(this.results[0])); } }
    }
    
    /// <remarks/>
    public partial class GetForecastCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetForecastCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public TimeSerie Result { get { this.RaiseExceptionIfNecessary(); return ((TimeSerie)(this.results[0])); } }
    }
    
    /// <remarks/>
    public partial class GetForecastsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetForecastsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public TimeSerie[] Result { get { this.RaiseExceptionIfNecessary(); return ((TimeSerie[])(this.results[0])); } }
    }
    
    /// <remarks/>
    public partial class GetSerieCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetSerieCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public TimeSerie Result { get { this.RaiseExceptionIfNecessary(); return ((TimeSerie)(this.results[0])); } }
    }
    
    /// <remarks/>
    public partial class IsAuthenticatedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal IsAuthenticatedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public bool Result { get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[0])); } }
    }
    
    /// <remarks/>
    public partial class GetTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public Task[] Result { get { this.RaiseExceptionIfNecessary(); return ((Task[])(this.results[0])); } }
    }
    
    /// <remarks/>
    public partial class GetTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public Task Result { get { this.RaiseExceptionIfNecessary(); return ((Task)(this.results[0])); } }
    }
    
    /// <summary>Helpers over the <see cref="TimeSeries"/> proxy.</summary>
    public static class TimeSeriesExtensions {
        
        /// <summary>Returns every task of the account as "serie" + separator + "task".</summary>
        public static string[] GetAllTaskNames(string separator, TimeSeries timeSeries) {
            return timeSeries.GetAllTaskNames(separator);
        }
    }
    
    public static class Locks
    {
        public static object TimeSeries
        {
            get
            { 
                return Locks._timeSeries;
            }
        }

        private static object _timeSeries  = new object();
    }        
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetAllTaskNamesCompletedEventHandler(object sender, GetAllTaskNamesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetAllSerieNamesCompletedEventHandler(object sender, GetAllSerieNamesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="lokad.com/ws")]
    public enum Period {
        
        /// <remarks/>
        Hour,
        
        /// <remarks/>
        Day,
        
        /// <remarks/>
        Week,
        
        /// <remarks/>
        Month,
        
        /// <remarks/>
        Quarter,
        
        /// <remarks/>
        Semester,
        
        /// <remarks/>
        Year,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="lokad.com/ws")]
    public enum Aggregator {
        
        /// <remarks/>
        Sum,
        
        /// <remarks/>
        Minimum,
        
        /// <remarks/>
        Maximum,
        
        /// <remarks/>
        First,
        
        /// <remarks/>
        Last,
        
        /// <remarks/>
        Average,
        
        /// <remarks/>
        Count,
        
        /// <remarks/>
        StandardDeviation,
        
        /// <remarks/>
        Variance,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetForecastCompletedEventHandler(object sender, GetForecastCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddSeriesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DeleteSeriesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateSeriesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetForecastsCompletedEventHandler(object sender, GetForecastsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddSerieCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DeleteSerieCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateSerieCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RenameSerieCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetSerieCompletedEventHandler(object sender, GetSerieCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void IsAuthenticatedCompletedEventHandler(object sender, IsAuthenticatedCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddTasksCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetTasksCompletedEventHandler(object sender, GetTasksCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DeleteTasksCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateTasksCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddTaskCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DeleteTaskCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateTaskCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RenameTaskCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetTaskCompletedEventHandler(object sender, GetTaskCompletedEventArgs e);
}
