using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[Serializable]
[XmlType(Namespace = "http://platform.api.example/api/v1")]
[XmlRoot(Namespace = "http://platform.api.example/api/v1", IsNullable = false)]
[GeneratedCode("xsd", "2.0.50727.3038")]
public enum CompanyDesc
{
    QBO,
    QBD,
    BILLING,
    OTHER
}

[Serializable]
[GeneratedCode("xsd", "2.0.50727.3038")]
[XmlType(Namespace = "http://desktop.api.example/api/v1")]
public enum LaunchType
{
    EXTERNAL_BROWSER,
    INTERNAL_BROWSER,
    WPF_WINDOW,
    QBCMD
}

[Serializable]
[GeneratedCode("xsd", "2.0.50727.3038")]
[XmlType(Namespace = "http://desktop.api.example/api/v1")]
public enum OverLayIndicators
{
    NONE,
    APP_EXPIRED,
    CC_EXPIRED,
    APP_IN_TRIAL,
    ACTIVATE_NOW
}
