using System.Xml.Serialization;
using System;
using System.ServiceModel;


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://Pritelio.WcfRawDataReaderService", ConfigurationName="IRemoteSideReader")]
public interface IRemoteSideReader {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/Open", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/OpenResponse")]
    void Open(string fileName, byte[] parameters);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/get_RequiresBackgroundProce" +
        "ssing", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/get_RequiresBackgroundProce" +
        "ssingResponse")]
    bool get_RequiresBackgroundProcessing();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/MoveNext", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/MoveNextResponse")]
    bool MoveNext();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PreviewFile", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PreviewFileResponse")]
    pritelio.wcfrawdatareaderservice.FilePreviewProxy PreviewFile(string fileName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/GetConversionDetails", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/GetConversionDetailsRespon" +
        "se")]
    string GetConversionDetails();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMS", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMSResponse")]
    pritelio.wcfrawdatareaderservice.RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, bool[] saturated, float[] lowerAreas, float[] higherAreas, System.TimeSpan retentionTime);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMsms", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMsmsResponse" +
        "")]
    pritelio.wcfrawdatareaderservice.RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, System.TimeSpan retentionTime, int scanNumber, double precursorMZ);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/Current", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/CurrentResponse")]
    pritelio.wcfrawdatareaderservice.RemoteSideScanData Current();
}
