using System.Xml.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.briradex.com/SampleExplorer")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.briradex.com/SampleExplorer", IsNullable=false)]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class BrowseList {

    private BrowseListBrowseItem[] browseItemField;

    private string productNameField;

    private string documentationPathField;

    [System.Xml.Serialization.XmlElementAttribute("BrowseItem")]
    public BrowseListBrowseItem[] BrowseItem {
        get {
            return this.browseItemField;
        }
        set {
            this.browseItemField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string productName {
        get {
            return this.productNameField;
        }
        set {
            this.productNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string documentationPath {
        get {
            return this.documentationPathField;
        }
        set {
            this.documentationPathField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.briradex.com/SampleExplorer")]
public class BrowseListBrowseItem {

    private string titleField;

    private string descriptionField;

    private BrowseListBrowseItemLink[] linkField;

    private string typeField;

    private string screenshotField;
    
    public BrowseListBrowseItem() {
        this.screenshotField = "";
    }
    
    public string title {
        get {
            return this.titleField;
        }
        set {
            this.titleField = value;
        }
    }
    
    public string description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("link")]
    public BrowseListBrowseItemLink[] link {
        get {
            return this.linkField;
        }
        set {
            this.linkField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string screenshot {
        get {
            return this.screenshotField;
        }
        set {
            this.screenshotField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.briradex.com/SampleExplorer")]
public class BrowseListBrowseItemLink {

    private string textField;

    private string filterField;

    private string hrefField;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string text {
        get {
            return this.textField;
        }
        set {
            this.textField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string filter {
        get {
            return this.filterField;
        }
        set {
            this.filterField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string href {
        get {
            return this.hrefField;
        }
        set {
            this.hrefField = value;
        }
    }
}
