namespace dorbenor.webcon.core.Model
{
  #region WebConFilesModule

  [System.CodeDom.Compiler.GeneratedCode("Soneta.CodeGenerators", "4")]
  public class WebConFilesModule : Soneta.Business.Module
  {
    private static Soneta.Business.App.ModuleInfo moduleInfo;
    
    private Soneta.Core.CoreModule moduleCore;
    private Soneta.Kadry.KadryModule moduleKadry;
    private Soneta.Business.Db.BusinessModule moduleBusiness;
    
    public static readonly Soneta.Business.App.TableInfo WebConFilesTableInfo;
    private static Soneta.Business.App.KeyInfo keyInfoWebConFileEmployee;
    private static Soneta.Business.App.KeyInfo keyInfoWebConFileByDocumentId;
    private static Soneta.Business.App.KeyInfo keyInfoWebConFileByCategory;
    private static Soneta.Business.App.KeyInfo keyInfoWebConFileByCategoryEmployee;
    public static readonly Soneta.Business.App.SubRowInfo SubcategoryRowInfo;
    
    public static WebConFilesModule GetInstance(Soneta.Business.ISessionable session)
    { 
      return (WebConFilesModule)(session != null ? session.Session?.Modules[moduleInfo] : null);
    }

    private WebConFilesModule(Soneta.Business.Session session): base(session)
    {
    }

    [System.ComponentModel.Browsable(false)]
    public Soneta.Core.CoreModule Core
    {
      get
      {
        return this.moduleCore ?? (this.moduleCore = Soneta.Core.CoreModule.GetInstance(this.Session));
      }
    }

    [System.ComponentModel.Browsable(false)]
    public Soneta.Kadry.KadryModule Kadry
    {
      get
      {
        return this.moduleKadry ?? (this.moduleKadry = Soneta.Kadry.KadryModule.GetInstance(this.Session));
      }
    }

    [System.ComponentModel.Browsable(false)]
    public Soneta.Business.Db.BusinessModule Business
    {
      get
      {
        return this.moduleBusiness ?? (this.moduleBusiness = Soneta.Business.Db.BusinessModule.GetInstance(this.Session));
      }
    }

    public WebConFiles WebConFiles
    {
      get
      {
        return (WebConFiles)this.Session.Tables[WebConFilesTableInfo];
      }
    }
    
    static WebConFilesModule()
    {
      moduleInfo = new Soneta.Business.App.ModuleInfo(session => new WebConFilesModule(session));
      WebConFilesTableInfo = new Soneta.Business.App.TableInfo.Create<WebConFiles, WebConFile, WebConFileRecord>("WebConFi");
      keyInfoWebConFileEmployee = new Soneta.Business.App.KeyInfo(WebConFilesTableInfo, table => new WebConFileTable.EmployeeRelation(table)) { Name = "Relacja pola Employee", RelationTo = "Pracownik", KeyFields = new string[] { "Employee", "ID" } };
      keyInfoWebConFileByDocumentId = new Soneta.Business.App.KeyInfo(WebConFilesTableInfo, table => new WebConFileTable.ByDocumentIdKey(table)) { Name = "ByDocumentId", Unique = true, PrimaryKey = true, KeyFields = new string[] { "ExternalId" } };
      keyInfoWebConFileByCategory = new Soneta.Business.App.KeyInfo(WebConFilesTableInfo, table => new WebConFileTable.ByCategoryKey(table)) { Name = "ByCategory", KeyFields = new string[] { "Category", "ID" } };
      keyInfoWebConFileByCategoryEmployee = new Soneta.Business.App.KeyInfo(WebConFilesTableInfo, table => new WebConFileTable.ByCategoryEmployeeKey(table)) { Name = "ByCategoryEmployee", KeyFields = new string[] { "Category", "Employee", "ID" } };
      SubcategoryRowInfo = new Soneta.Business.App.SubRowInfo.Create<Subcategory, SubcategoryRecord>();
    }
    
    #region WebConFile

    public abstract class WebConFileTable : Soneta.Business.GuidedTable
    {
      protected WebConFileTable()
      {
      }
      
      public EmployeeRelation WgEmployee
      {
        get
        {
          return (EmployeeRelation)this.Session.Keys[keyInfoWebConFileEmployee];
        }
      }

      public ByDocumentIdKey ByDocumentId
      {
        get
        {
          return (ByDocumentIdKey)this.Session.Keys[keyInfoWebConFileByDocumentId];
        }
      }

      public ByCategoryKey ByCategory
      {
        get
        {
          return (ByCategoryKey)this.Session.Keys[keyInfoWebConFileByCategory];
        }
      }

      public ByCategoryEmployeeKey ByCategoryEmployee
      {
        get
        {
          return (ByCategoryEmployeeKey)this.Session.Keys[keyInfoWebConFileByCategoryEmployee];
        }
      }

      public new WebConFilesModule Module
      {
        get
        {
          return (WebConFilesModule)base.Module;
        }
      }

      public new System.Linq.IQueryable<WebConFile> AsQuery()
      {
        return AsQuery<WebConFile>();
      }

      public new WebConFile this[System.Int32 id]
      {
        get
        { 
          return (WebConFile)base[id];
        }
      }

      public new WebConFile[] this[System.Int32[] ids]
      {
        get
        { 
          return (WebConFile[])base[ids];
        }
      }

      public new WebConFile this[System.Guid guid]
      {
        get
        { 
          return (WebConFile)base[guid];
        }
      }

      protected override Soneta.Business.Row CreateRow(Soneta.Business.RowCreator creator)
      {
        return new WebConFile();
      }

      [Soneta.Langs.TranslateIgnore]
      protected sealed override void PrepareNames(System.Text.StringBuilder names, System.String divider)
      {
        names.Append(divider);
        names.Append("Guid");
        names.Append(divider);
        names.Append("DocumentSignature");
        names.Append(divider);
        names.Append("BarcodeNumber");
        names.Append(divider);
        names.Append("PostingOrDeliveryNumber");
        names.Append(divider);
        names.Append("PostingDate");
        names.Append(divider);
        names.Append("IssueDate");
        names.Append(divider);
        names.Append("SenderMail");
        names.Append(divider);
        names.Append("ScanningDate");
        names.Append(divider);
        names.Append("ScanningPerson");
        names.Append(divider);
        names.Append("PrimaryIndexingPerson");
        names.Append(divider);
        names.Append("FinalIndexingPerson");
        names.Append(divider);
        names.Append("DocumentDate");
        names.Append(divider);
        names.Append("FilesNumber");
        names.Append(divider);
        names.Append("Category");
        SubcategoryRecord.PrepareNames(names, divider + "Subcategory");
        names.Append(divider);
        names.Append("FileCreationDate");
        names.Append(divider);
        names.Append("Employee");
        names.Append(divider);
        names.Append("DocumentType");
        names.Append(divider);
        names.Append("DocumentNumber");
        names.Append(divider);
        names.Append("CreationDate");
        names.Append(divider);
        names.Append("ExternalId");
        names.Append(divider);
        names.Append("ExternalAttachmentId");
        names.Append(divider);
        names.Append("ExternalLink");
        names.Append(divider);
        names.Append("ExternalAttachmentLink");
      }
      
      #region Keys
      
      public class EmployeeRelation : Soneta.Business.Key<WebConFile>
      {
        internal EmployeeRelation(Soneta.Business.Table table) : base(table) { }
        
        protected override object[] GetData(Soneta.Business.Row row, Soneta.Business.Record rec)
        {
          return new object[] {((WebConFileRecord)rec).Employee, row.ID};
        }

        public Soneta.Business.SubTable<WebConFile> this[Soneta.Kadry.Pracownik employee]
        {
          get
          {
            return new Soneta.Business.SubTable<WebConFile>(this, employee);
          }
        }
      }

      public class ByDocumentIdKey : Soneta.Business.Key<WebConFile>
      {
        internal ByDocumentIdKey(Soneta.Business.Table table) : base(table) { }
        
        protected override object[] GetData(Soneta.Business.Row row, Soneta.Business.Record rec)
        {
          return new object[] {((WebConFileRecord)rec).ExternalId};
        }

        public WebConFile this[System.Int32 externalid]
        {
          get
          {
            return this.Find(externalid);
          }
        }
      }

      public class ByCategoryKey : Soneta.Business.Key<WebConFile>
      {
        internal ByCategoryKey(Soneta.Business.Table table) : base(table) { }
        
        protected override object[] GetData(Soneta.Business.Row row, Soneta.Business.Record rec)
        {
          return new object[] {((WebConFileRecord)rec).Category.TrimEnd(), row.ID};
        }

        public Soneta.Business.SubTable<WebConFile> this[System.String category]
        {
          get
          {
            return new Soneta.Business.SubTable<WebConFile>(this, category);
          }
        }
      }

      public class ByCategoryEmployeeKey : Soneta.Business.Key<WebConFile>
      {
        internal ByCategoryEmployeeKey(Soneta.Business.Table table) : base(table) { }
        
        protected override object[] GetData(Soneta.Business.Row row, Soneta.Business.Record rec)
        {
          return new object[] {((WebConFileRecord)rec).Category.TrimEnd(), ((WebConFileRecord)rec).Employee, row.ID};
        }

        public Soneta.Business.SubTable<WebConFile> this[System.String category]
        {
          get
          {
            return new Soneta.Business.SubTable<WebConFile>(this, category);
          }
        }

        public Soneta.Business.SubTable<WebConFile> this[System.String category, Soneta.Kadry.Pracownik employee]
        {
          get
          {
            return new Soneta.Business.SubTable<WebConFile>(this, category, employee);
          }
        }
      }
      
      #endregion Keys
    }

    [Soneta.Types.Caption("Plik WebCon")]
    public abstract class WebConFileRow : Soneta.Business.GuidedRow, Soneta.Business.IRowInvoker
    {
      private WebConFileRecord record;

      protected override void AssignRecord(Soneta.Business.Record rec)
      {
        record = (WebConFileRecord)rec;
        Subcategory.AssignRecord(record?.Subcategory);
      }

      private void initializer()
      {
        Subcategory.AssignParent(this, "Subcategory");
      }

      protected WebConFileRow() : base(true)
      {
        initializer();
      }

      protected override Soneta.Business.Row PrimaryRow
      {
        get
        {
          return null;
        }
      }

      #region Fields

      #region DocumentSignature

      public const int DocumentSignatureLength = 255;

      [Soneta.Types.Caption("Numer dokumentu")]
      [Soneta.Types.MaxLength(255)]
      [Soneta.Business.Required]
      public System.String DocumentSignature
      {
        get
        {
          if (record == null) GetRecord();
          return record.DocumentSignature;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.DocumentSignatureBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (System.String.IsNullOrEmpty(value))
            throw new Soneta.Business.RequiredException(this, "DocumentSignature");
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "DocumentSignature", 255);
          GetEdit(record == null);
          record.DocumentSignature = value;
          WebConFilesModule.WebConFileSchema.DocumentSignatureAfterEdit?.Invoke(this);
        }
      }
      #endregion DocumentSignature
      #region BarcodeNumber

      public const int BarcodeNumberLength = 255;

      [Soneta.Types.Caption("Kod kreskowy")]
      [Soneta.Types.MaxLength(255)]
      public System.String BarcodeNumber
      {
        get
        {
          if (record == null) GetRecord();
          return record.BarcodeNumber;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.BarcodeNumberBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "BarcodeNumber", 255);
          GetEdit(record == null);
          record.BarcodeNumber = value;
          WebConFilesModule.WebConFileSchema.BarcodeNumberAfterEdit?.Invoke(this);
        }
      }
      #endregion BarcodeNumber
      #region PostingOrDeliveryNumber

      public const int PostingOrDeliveryNumberLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String PostingOrDeliveryNumber
      {
        get
        {
          if (record == null) GetRecord();
          return record.PostingOrDeliveryNumber;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.PostingOrDeliveryNumberBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "PostingOrDeliveryNumber", 255);
          GetEdit(record == null);
          record.PostingOrDeliveryNumber = value;
          WebConFilesModule.WebConFileSchema.PostingOrDeliveryNumberAfterEdit?.Invoke(this);
        }
      }
      #endregion PostingOrDeliveryNumber
      #region PostingDate

      public System.DateTime PostingDate
      {
        get
        {
          if (record == null) GetRecord();
          return record.PostingDate;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.PostingDateBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.PostingDate = value;
          WebConFilesModule.WebConFileSchema.PostingDateAfterEdit?.Invoke(this);
        }
      }
      #endregion PostingDate
      #region IssueDate

      public System.DateTime IssueDate
      {
        get
        {
          if (record == null) GetRecord();
          return record.IssueDate;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.IssueDateBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.IssueDate = value;
          WebConFilesModule.WebConFileSchema.IssueDateAfterEdit?.Invoke(this);
        }
      }
      #endregion IssueDate
      #region SenderMail

      public const int SenderMailLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String SenderMail
      {
        get
        {
          if (record == null) GetRecord();
          return record.SenderMail;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.SenderMailBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "SenderMail", 255);
          GetEdit(record == null);
          record.SenderMail = value;
          WebConFilesModule.WebConFileSchema.SenderMailAfterEdit?.Invoke(this);
        }
      }
      #endregion SenderMail
      #region ScanningDate

      public System.DateTime ScanningDate
      {
        get
        {
          if (record == null) GetRecord();
          return record.ScanningDate;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.ScanningDateBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.ScanningDate = value;
          WebConFilesModule.WebConFileSchema.ScanningDateAfterEdit?.Invoke(this);
        }
      }
      #endregion ScanningDate
      #region ScanningPerson

      public const int ScanningPersonLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String ScanningPerson
      {
        get
        {
          if (record == null) GetRecord();
          return record.ScanningPerson;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.ScanningPersonBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "ScanningPerson", 255);
          GetEdit(record == null);
          record.ScanningPerson = value;
          WebConFilesModule.WebConFileSchema.ScanningPersonAfterEdit?.Invoke(this);
        }
      }
      #endregion ScanningPerson
      #region PrimaryIndexingPerson

      public const int PrimaryIndexingPersonLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String PrimaryIndexingPerson
      {
        get
        {
          if (record == null) GetRecord();
          return record.PrimaryIndexingPerson;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.PrimaryIndexingPersonBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "PrimaryIndexingPerson", 255);
          GetEdit(record == null);
          record.PrimaryIndexingPerson = value;
          WebConFilesModule.WebConFileSchema.PrimaryIndexingPersonAfterEdit?.Invoke(this);
        }
      }
      #endregion PrimaryIndexingPerson
      #region FinalIndexingPerson

      public const int FinalIndexingPersonLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String FinalIndexingPerson
      {
        get
        {
          if (record == null) GetRecord();
          return record.FinalIndexingPerson;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.FinalIndexingPersonBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "FinalIndexingPerson", 255);
          GetEdit(record == null);
          record.FinalIndexingPerson = value;
          WebConFilesModule.WebConFileSchema.FinalIndexingPersonAfterEdit?.Invoke(this);
        }
      }
      #endregion FinalIndexingPerson
      #region DocumentDate

      public Soneta.Types.Date DocumentDate
      {
        get
        {
          if (record == null) GetRecord();
          return record.DocumentDate;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.DocumentDateBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.DocumentDate = value;
          WebConFilesModule.WebConFileSchema.DocumentDateAfterEdit?.Invoke(this);
        }
      }
      #endregion DocumentDate
      #region FilesNumber

      public System.Int32 FilesNumber
      {
        get
        {
          if (record == null) GetRecord();
          return record.FilesNumber;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.FilesNumberBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.FilesNumber = value;
          WebConFilesModule.WebConFileSchema.FilesNumberAfterEdit?.Invoke(this);
        }
      }
      #endregion FilesNumber
      #region Category

      public const int CategoryLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String Category
      {
        get
        {
          if (record == null) GetRecord();
          return record.Category;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.CategoryBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "Category", 255);
          GetEdit(record == null);
          record.Category = value;
          if (State != Soneta.Business.RowState.Detached)
          {
            base.ResyncSet(keyInfoWebConFileByCategory);
            base.ResyncSet(keyInfoWebConFileByCategoryEmployee);
          }
          WebConFilesModule.WebConFileSchema.CategoryAfterEdit?.Invoke(this);
        }
      }
      #endregion Category
      #region FileCreationDate

      public Soneta.Types.Date FileCreationDate
      {
        get
        {
          if (record == null) GetRecord();
          return record.FileCreationDate;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.FileCreationDateBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.FileCreationDate = value;
          WebConFilesModule.WebConFileSchema.FileCreationDateAfterEdit?.Invoke(this);
        }
      }
      #endregion FileCreationDate
      #region Employee

      [Soneta.Business.Required]
      public Soneta.Kadry.Pracownik Employee
      {
        get
        {
          if (record == null) GetRecord();
          return (Soneta.Kadry.Pracownik)base.GetRowReference(ref record.Employee);
        }
        set
        {
          WebConFilesModule.WebConFileSchema.EmployeeBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          if (value == null)
            throw new Soneta.Business.RequiredException(this, "Employee");
          record.Employee = value;
          if (this.State != Soneta.Business.RowState.Detached)
          {
            base.ResyncSet(keyInfoWebConFileEmployee);
            base.ResyncSet(keyInfoWebConFileByCategoryEmployee);
          }
          WebConFilesModule.WebConFileSchema.EmployeeAfterEdit?.Invoke(this);
        }
      }
      #endregion Employee
      #region DocumentType

      public const int DocumentTypeLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String DocumentType
      {
        get
        {
          if (record == null) GetRecord();
          return record.DocumentType;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.DocumentTypeBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "DocumentType", 255);
          GetEdit(record == null);
          record.DocumentType = value;
          WebConFilesModule.WebConFileSchema.DocumentTypeAfterEdit?.Invoke(this);
        }
      }
      #endregion DocumentType
      #region DocumentNumber

      public const int DocumentNumberLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String DocumentNumber
      {
        get
        {
          if (record == null) GetRecord();
          return record.DocumentNumber;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.DocumentNumberBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "DocumentNumber", 255);
          GetEdit(record == null);
          record.DocumentNumber = value;
          WebConFilesModule.WebConFileSchema.DocumentNumberAfterEdit?.Invoke(this);
        }
      }
      #endregion DocumentNumber
      #region CreationDate

      public System.DateTime CreationDate
      {
        get
        {
          if (record == null) GetRecord();
          return record.CreationDate;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.CreationDateBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.CreationDate = value;
          WebConFilesModule.WebConFileSchema.CreationDateAfterEdit?.Invoke(this);
        }
      }
      #endregion CreationDate
      #region ExternalId

      public System.Int32 ExternalId
      {
        get
        {
          if (record == null) GetRecord();
          return record.ExternalId;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.ExternalIdBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.ExternalId = value;
          if (State != Soneta.Business.RowState.Detached)
            base.ResyncSet(keyInfoWebConFileByDocumentId);
          WebConFilesModule.WebConFileSchema.ExternalIdAfterEdit?.Invoke(this);
        }
      }
      #endregion ExternalId
      #region ExternalAttachmentId

      public const int ExternalAttachmentIdLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String ExternalAttachmentId
      {
        get
        {
          if (record == null) GetRecord();
          return record.ExternalAttachmentId;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.ExternalAttachmentIdBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "ExternalAttachmentId", 255);
          GetEdit(record == null);
          record.ExternalAttachmentId = value;
          WebConFilesModule.WebConFileSchema.ExternalAttachmentIdAfterEdit?.Invoke(this);
        }
      }
      #endregion ExternalAttachmentId
      #region ExternalLink

      public const int ExternalLinkLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String ExternalLink
      {
        get
        {
          if (record == null) GetRecord();
          return record.ExternalLink;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.ExternalLinkBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "ExternalLink", 255);
          GetEdit(record == null);
          record.ExternalLink = value;
          WebConFilesModule.WebConFileSchema.ExternalLinkAfterEdit?.Invoke(this);
        }
      }
      #endregion ExternalLink
      #region ExternalAttachmentLink

      public const int ExternalAttachmentLinkLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String ExternalAttachmentLink
      {
        get
        {
          if (record == null) GetRecord();
          return record.ExternalAttachmentLink;
        }
        set
        {
          WebConFilesModule.WebConFileSchema.ExternalAttachmentLinkBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "ExternalAttachmentLink", 255);
          GetEdit(record == null);
          record.ExternalAttachmentLink = value;
          WebConFilesModule.WebConFileSchema.ExternalAttachmentLinkAfterEdit?.Invoke(this);
        }
      }
      #endregion ExternalAttachmentLink
      #region Subcategory
      public Subcategory Subcategory { get; } = new Subcategory();

      #endregion Subcategory
      #endregion Fields
      [System.ComponentModel.Browsable(false)]
      public new WebConFiles Table { get { return (WebConFiles)base.Table; } }

      [System.ComponentModel.Browsable(false)]
      public new WebConFilesModule Module { get { return Table.Module; } }

      protected override Soneta.Business.App.TableInfo TableInfo
      {
        get
        {
          return WebConFilesModule.WebConFilesTableInfo;
        }
      }

      public sealed override Soneta.Business.AccessRights GetObjectRight()
      {
        Soneta.Business.AccessRights rights = CalcObjectRight();
        WebConFilesModule.WebConFileSchema.OnCalcObjectRight?.Invoke(this, ref rights);
        return rights;
      }

      protected sealed override Soneta.Business.AccessRights GetParentsObjectRight()
      {
        Soneta.Business.AccessRights rights = CalcParentsObjectRight();
        WebConFilesModule.WebConFileSchema.OnCalcParentsObjectRight?.Invoke(this, ref rights);
        return rights;
      }

      protected override System.Boolean CalcReadOnly()
      {
        System.Boolean result = false;
        WebConFilesModule.WebConFileSchema.OnCalcReadOnly?.Invoke(this, ref result);
        return result;
      }
      #region Validation

      private class DocumentSignatureRequiredVerifier : Soneta.Business.RequiredVerifier
      {
        internal DocumentSignatureRequiredVerifier(Soneta.Business.IRow row) : base(row, "DocumentSignature")
        {
        }

        protected override System.Boolean IsValid()
        {
          return !System.String.IsNullOrEmpty(((WebConFileRow)Row).DocumentSignature);
        }
      }
      #region EmployeeRequiredVerifier

      private class EmployeeRequiredVerifier : Soneta.Business.RequiredVerifier
      {
        internal EmployeeRequiredVerifier(Soneta.Business.IRow row) : base(row, "Employee")
        {
        }

        protected override System.Boolean IsValid()
        {
          return ((WebConFileRow)Row).Employee != null;
        }
      }
      #endregion EmployeeRequiredVerifier
      #endregion Validation

      protected override void OnAdded()
      {
        base.OnAdded();
        Session.Verifiers.Add(new DocumentSignatureRequiredVerifier(this));
        Session.Verifiers.Add(new EmployeeRequiredVerifier(this));
        WebConFilesModule.WebConFileSchema.OnAdded?.Invoke(this);
      }

      protected override void OnLoaded()
      {
        base.OnLoaded();
        WebConFilesModule.WebConFileSchema.OnLoaded?.Invoke(this);
      }

      protected override void OnEditing()
      {
        base.OnEditing();
        WebConFilesModule.WebConFileSchema.OnEditing?.Invoke(this);
      }

      protected override void OnDeleting()
      {
        base.OnDeleting();
        WebConFilesModule.WebConFileSchema.OnDeleting?.Invoke(this);
      }

      protected override void OnDeleted()
      {
        base.OnDeleted();
        WebConFilesModule.WebConFileSchema.OnDeleted?.Invoke(this);
      }

      protected override void OnRepacked()
      {
        base.OnRepacked();
        WebConFilesModule.WebConFileSchema.OnRepacked?.Invoke(this);
      }

      void Soneta.Business.IRowInvoker.Invoke(System.Action<Soneta.Business.RowBase> invoker)
      {
        invoker(this.Subcategory);
      }
    }

    public sealed class WebConFileRecord : Soneta.Business.GuidedRecord
    {
      #region Fields

      [Soneta.Business.Required]
      [Soneta.Types.MaxLength(255)]
      public System.String DocumentSignature = "";

      [Soneta.Types.MaxLength(255)]
      public System.String BarcodeNumber = "";

      [Soneta.Types.MaxLength(255)]
      public System.String PostingOrDeliveryNumber = "";

      public System.DateTime PostingDate;

      public System.DateTime IssueDate;

      [Soneta.Types.MaxLength(255)]
      public System.String SenderMail = "";

      public System.DateTime ScanningDate;

      [Soneta.Types.MaxLength(255)]
      public System.String ScanningPerson = "";

      [Soneta.Types.MaxLength(255)]
      public System.String PrimaryIndexingPerson = "";

      [Soneta.Types.MaxLength(255)]
      public System.String FinalIndexingPerson = "";

      public Soneta.Types.Date DocumentDate;

      public System.Int32 FilesNumber;

      [Soneta.Types.MaxLength(255)]
      public System.String Category = "";
      public SubcategoryRecord Subcategory = new SubcategoryRecord();

      public Soneta.Types.Date FileCreationDate;

      [Soneta.Business.Required]
      [Soneta.Business.ParentTable("Pracownik")]
      public Soneta.Business.IRow Employee;

      [Soneta.Types.MaxLength(255)]
      public System.String DocumentType = "";

      [Soneta.Types.MaxLength(255)]
      public System.String DocumentNumber = "";

      public System.DateTime CreationDate;

      public System.Int32 ExternalId;

      [Soneta.Types.MaxLength(255)]
      public System.String ExternalAttachmentId = "";

      [Soneta.Types.MaxLength(255)]
      public System.String ExternalLink = "";

      [Soneta.Types.MaxLength(255)]
      public System.String ExternalAttachmentLink = "";
      #endregion Fields

      public override Soneta.Business.Record Clone()
      {
        WebConFileRecord result = (WebConFileRecord) MemberwiseClone();
        result.Subcategory = (SubcategoryRecord)Subcategory.Clone();
        return result;
      }

      public override void Load(Soneta.Business.RecordReader creator)
      {
        Guid = creator.Read_guid();
        DocumentSignature = creator.Read_string();
        BarcodeNumber = creator.Read_string();
        PostingOrDeliveryNumber = creator.Read_string();
        PostingDate = creator.Read_datetime();
        IssueDate = creator.Read_datetime();
        SenderMail = creator.Read_string();
        ScanningDate = creator.Read_datetime();
        ScanningPerson = creator.Read_string();
        PrimaryIndexingPerson = creator.Read_string();
        FinalIndexingPerson = creator.Read_string();
        DocumentDate = creator.Read_date();
        FilesNumber = creator.Read_int();
        Category = creator.Read_string();
        Subcategory.Load(creator);
        FileCreationDate = creator.Read_date();
        Employee = creator.Read_Row("Pracownicy");
        DocumentType = creator.Read_string();
        DocumentNumber = creator.Read_string();
        CreationDate = creator.Read_datetime();
        ExternalId = creator.Read_int();
        ExternalAttachmentId = creator.Read_string();
        ExternalLink = creator.Read_string();
        ExternalAttachmentLink = creator.Read_string();
      }
    }
    #endregion WebConFile
    #region WebConFileSchema

    public static class WebConFileSchema
    {
      
      #region Events
      
      #region DocumentSignature
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> DocumentSignatureBeforeEdit;

      public static void AddDocumentSignatureBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        DocumentSignatureBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> DocumentSignatureAfterEdit;

      public static void AddDocumentSignatureAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        DocumentSignatureAfterEdit += value;
      }
      #endregion DocumentSignature

      #region BarcodeNumber
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> BarcodeNumberBeforeEdit;

      public static void AddBarcodeNumberBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        BarcodeNumberBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> BarcodeNumberAfterEdit;

      public static void AddBarcodeNumberAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        BarcodeNumberAfterEdit += value;
      }
      #endregion BarcodeNumber

      #region PostingOrDeliveryNumber
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> PostingOrDeliveryNumberBeforeEdit;

      public static void AddPostingOrDeliveryNumberBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        PostingOrDeliveryNumberBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> PostingOrDeliveryNumberAfterEdit;

      public static void AddPostingOrDeliveryNumberAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        PostingOrDeliveryNumberAfterEdit += value;
      }
      #endregion PostingOrDeliveryNumber

      #region PostingDate
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> PostingDateBeforeEdit;

      public static void AddPostingDateBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> value)
      {
        PostingDateBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> PostingDateAfterEdit;

      public static void AddPostingDateAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        PostingDateAfterEdit += value;
      }
      #endregion PostingDate

      #region IssueDate
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> IssueDateBeforeEdit;

      public static void AddIssueDateBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> value)
      {
        IssueDateBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> IssueDateAfterEdit;

      public static void AddIssueDateAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        IssueDateAfterEdit += value;
      }
      #endregion IssueDate

      #region SenderMail
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> SenderMailBeforeEdit;

      public static void AddSenderMailBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        SenderMailBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> SenderMailAfterEdit;

      public static void AddSenderMailAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        SenderMailAfterEdit += value;
      }
      #endregion SenderMail

      #region ScanningDate
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> ScanningDateBeforeEdit;

      public static void AddScanningDateBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> value)
      {
        ScanningDateBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> ScanningDateAfterEdit;

      public static void AddScanningDateAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        ScanningDateAfterEdit += value;
      }
      #endregion ScanningDate

      #region ScanningPerson
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> ScanningPersonBeforeEdit;

      public static void AddScanningPersonBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        ScanningPersonBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> ScanningPersonAfterEdit;

      public static void AddScanningPersonAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        ScanningPersonAfterEdit += value;
      }
      #endregion ScanningPerson

      #region PrimaryIndexingPerson
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> PrimaryIndexingPersonBeforeEdit;

      public static void AddPrimaryIndexingPersonBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        PrimaryIndexingPersonBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> PrimaryIndexingPersonAfterEdit;

      public static void AddPrimaryIndexingPersonAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        PrimaryIndexingPersonAfterEdit += value;
      }
      #endregion PrimaryIndexingPerson

      #region FinalIndexingPerson
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> FinalIndexingPersonBeforeEdit;

      public static void AddFinalIndexingPersonBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        FinalIndexingPersonBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> FinalIndexingPersonAfterEdit;

      public static void AddFinalIndexingPersonAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        FinalIndexingPersonAfterEdit += value;
      }
      #endregion FinalIndexingPerson

      #region DocumentDate
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, Soneta.Types.Date> DocumentDateBeforeEdit;

      public static void AddDocumentDateBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, Soneta.Types.Date> value)
      {
        DocumentDateBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> DocumentDateAfterEdit;

      public static void AddDocumentDateAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        DocumentDateAfterEdit += value;
      }
      #endregion DocumentDate

      #region FilesNumber
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.Int32> FilesNumberBeforeEdit;

      public static void AddFilesNumberBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.Int32> value)
      {
        FilesNumberBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> FilesNumberAfterEdit;

      public static void AddFilesNumberAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        FilesNumberAfterEdit += value;
      }
      #endregion FilesNumber

      #region Category
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> CategoryBeforeEdit;

      public static void AddCategoryBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        CategoryBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> CategoryAfterEdit;

      public static void AddCategoryAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        CategoryAfterEdit += value;
      }
      #endregion Category

      #region FileCreationDate
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, Soneta.Types.Date> FileCreationDateBeforeEdit;

      public static void AddFileCreationDateBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, Soneta.Types.Date> value)
      {
        FileCreationDateBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> FileCreationDateAfterEdit;

      public static void AddFileCreationDateAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        FileCreationDateAfterEdit += value;
      }
      #endregion FileCreationDate

      #region Employee
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, Soneta.Kadry.Pracownik> EmployeeBeforeEdit;

      public static void AddEmployeeBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, Soneta.Kadry.Pracownik> value)
      {
        EmployeeBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> EmployeeAfterEdit;

      public static void AddEmployeeAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        EmployeeAfterEdit += value;
      }
      #endregion Employee

      #region DocumentType
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> DocumentTypeBeforeEdit;

      public static void AddDocumentTypeBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        DocumentTypeBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> DocumentTypeAfterEdit;

      public static void AddDocumentTypeAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        DocumentTypeAfterEdit += value;
      }
      #endregion DocumentType

      #region DocumentNumber
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> DocumentNumberBeforeEdit;

      public static void AddDocumentNumberBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        DocumentNumberBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> DocumentNumberAfterEdit;

      public static void AddDocumentNumberAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        DocumentNumberAfterEdit += value;
      }
      #endregion DocumentNumber

      #region CreationDate
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> CreationDateBeforeEdit;

      public static void AddCreationDateBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.DateTime> value)
      {
        CreationDateBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> CreationDateAfterEdit;

      public static void AddCreationDateAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        CreationDateAfterEdit += value;
      }
      #endregion CreationDate

      #region ExternalId
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.Int32> ExternalIdBeforeEdit;

      public static void AddExternalIdBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.Int32> value)
      {
        ExternalIdBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> ExternalIdAfterEdit;

      public static void AddExternalIdAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        ExternalIdAfterEdit += value;
      }
      #endregion ExternalId

      #region ExternalAttachmentId
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> ExternalAttachmentIdBeforeEdit;

      public static void AddExternalAttachmentIdBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        ExternalAttachmentIdBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> ExternalAttachmentIdAfterEdit;

      public static void AddExternalAttachmentIdAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        ExternalAttachmentIdAfterEdit += value;
      }
      #endregion ExternalAttachmentId

      #region ExternalLink
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> ExternalLinkBeforeEdit;

      public static void AddExternalLinkBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        ExternalLinkBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> ExternalLinkAfterEdit;

      public static void AddExternalLinkAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        ExternalLinkAfterEdit += value;
      }
      #endregion ExternalLink

      #region ExternalAttachmentLink
      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> ExternalAttachmentLinkBeforeEdit;

      public static void AddExternalAttachmentLinkBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow, System.String> value)
      {
        ExternalAttachmentLinkBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> ExternalAttachmentLinkAfterEdit;

      public static void AddExternalAttachmentLinkAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        ExternalAttachmentLinkAfterEdit += value;
      }
      #endregion ExternalAttachmentLink

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> OnLoaded;

      public static void AddOnLoaded(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnLoaded += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> OnAdded;

      public static void AddOnAdded(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnAdded += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> OnEditing;

      public static void AddOnEditing(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnEditing += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> OnDeleting;

      public static void AddOnDeleting(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnDeleting += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> OnDeleted;

      public static void AddOnDeleted(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnDeleted += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> OnRepacked;

      public static void AddOnRepacked(Soneta.Business.RowDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnRepacked += value;
      }

      internal static Soneta.Business.RowAccessRightsDelegate<WebConFilesModule.WebConFileRow> OnCalcObjectRight;

      public static void AddOnCalcObjectRight(Soneta.Business.RowAccessRightsDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnCalcObjectRight += value;
      }

      internal static Soneta.Business.RowAccessRightsDelegate<WebConFilesModule.WebConFileRow> OnCalcParentsObjectRight;

      public static void AddOnCalcParentsObjectRight(Soneta.Business.RowAccessRightsDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnCalcParentsObjectRight += value;
      }

      internal static Soneta.Business.RowReadOnlyDelegate<WebConFilesModule.WebConFileRow> OnCalcReadOnly;

      public static void AddOnCalcReadOnly(Soneta.Business.RowReadOnlyDelegate<WebConFilesModule.WebConFileRow> value)
      {
        OnCalcReadOnly += value;
      }
      #endregion Events
    }
    #endregion WebConFileSchema
    #region Subcategory

    public abstract class SubcategoryRow : Soneta.Business.SubRow
    {
      private SubcategoryRecord record;

      #region Fields

      #region SubcategoryId

      public System.Int32 SubcategoryId
      {
        get
        {
          if (record == null) GetRecord();
          return record.SubcategoryId;
        }
        set
        {
          WebConFilesModule.SubcategorySchema.SubcategoryIdBeforeEdit?.Invoke(this, ref value);
          GetEdit(record == null);
          record.SubcategoryId = value;
          WebConFilesModule.SubcategorySchema.SubcategoryIdAfterEdit?.Invoke(this);
        }
      }
      #endregion SubcategoryId
      #region NamePolish

      public const int NamePolishLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String NamePolish
      {
        get
        {
          if (record == null) GetRecord();
          return record.NamePolish;
        }
        set
        {
          WebConFilesModule.SubcategorySchema.NamePolishBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "NamePolish", 255);
          GetEdit(record == null);
          record.NamePolish = value;
          WebConFilesModule.SubcategorySchema.NamePolishAfterEdit?.Invoke(this);
        }
      }
      #endregion NamePolish
      #region NameEnglish

      public const int NameEnglishLength = 255;

      [Soneta.Types.MaxLength(255)]
      public System.String NameEnglish
      {
        get
        {
          if (record == null) GetRecord();
          return record.NameEnglish;
        }
        set
        {
          WebConFilesModule.SubcategorySchema.NameEnglishBeforeEdit?.Invoke(this, ref value);
          if (value != null)
            value = value.TrimEnd();
          if (value.Length > 255)
            throw new Soneta.Business.ValueToLongException(this, "NameEnglish", 255);
          GetEdit(record == null);
          record.NameEnglish = value;
          WebConFilesModule.SubcategorySchema.NameEnglishAfterEdit?.Invoke(this);
        }
      }
      #endregion NameEnglish
      #endregion Fields

      public void AssignRecord(Soneta.Business.Record rec)
      {
        record = (SubcategoryRecord)rec;
      }

      protected override void OnAdded()
      {
        base.OnAdded();
        WebConFilesModule.SubcategorySchema.OnAdded?.Invoke(this);
      }

      protected override void OnLoaded()
      {
        base.OnLoaded();
        WebConFilesModule.SubcategorySchema.OnLoaded?.Invoke(this);
      }

      protected override void OnEditing()
      {
        base.OnEditing();
        WebConFilesModule.SubcategorySchema.OnEditing?.Invoke(this);
      }

      protected override void OnDeleting()
      {
        base.OnDeleting();
        WebConFilesModule.SubcategorySchema.OnDeleting?.Invoke(this);
      }

      protected override void OnDeleted()
      {
        base.OnDeleted();
        WebConFilesModule.SubcategorySchema.OnDeleted?.Invoke(this);
      }

      protected override void OnRepacked()
      {
        base.OnRepacked();
        WebConFilesModule.SubcategorySchema.OnRepacked?.Invoke(this);
      }
    }

    public sealed class SubcategoryRecord : Soneta.Business.Record
    {
      #region Fields
      public System.Int32 SubcategoryId;

      [Soneta.Types.MaxLength(255)]
      public System.String NamePolish = "";

      [Soneta.Types.MaxLength(255)]
      public System.String NameEnglish = "";
      #endregion Fields

      public override Soneta.Business.Record Clone()
      {
        return (SubcategoryRecord) MemberwiseClone();
      }

      [Soneta.Langs.TranslateIgnore]
      public static void PrepareNames(System.Text.StringBuilder names, System.String divider)
      {
        names.Append(divider);
        names.Append("SubcategoryId");
        names.Append(divider);
        names.Append("NamePolish");
        names.Append(divider);
        names.Append("NameEnglish");
      }

      public override void Load(Soneta.Business.RecordReader creator)
      {
        SubcategoryId = creator.Read_int();
        NamePolish = creator.Read_string();
        NameEnglish = creator.Read_string();
      }
    }
    #endregion Subcategory
    #region SubcategorySchema

    public static class SubcategorySchema
    {
      
      #region Events
      
      #region SubcategoryId
      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow, System.Int32> SubcategoryIdBeforeEdit;

      public static void AddSubcategoryIdBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow, System.Int32> value)
      {
        SubcategoryIdBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> SubcategoryIdAfterEdit;

      public static void AddSubcategoryIdAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        SubcategoryIdAfterEdit += value;
      }
      #endregion SubcategoryId

      #region NamePolish
      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow, System.String> NamePolishBeforeEdit;

      public static void AddNamePolishBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow, System.String> value)
      {
        NamePolishBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> NamePolishAfterEdit;

      public static void AddNamePolishAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        NamePolishAfterEdit += value;
      }
      #endregion NamePolish

      #region NameEnglish
      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow, System.String> NameEnglishBeforeEdit;

      public static void AddNameEnglishBeforeEdit(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow, System.String> value)
      {
        NameEnglishBeforeEdit += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> NameEnglishAfterEdit;

      public static void AddNameEnglishAfterEdit(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        NameEnglishAfterEdit += value;
      }
      #endregion NameEnglish

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> OnLoaded;

      public static void AddOnLoaded(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        OnLoaded += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> OnAdded;

      public static void AddOnAdded(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        OnAdded += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> OnEditing;

      public static void AddOnEditing(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        OnEditing += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> OnDeleting;

      public static void AddOnDeleting(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        OnDeleting += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> OnDeleted;

      public static void AddOnDeleted(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        OnDeleted += value;
      }

      internal static Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> OnRepacked;

      public static void AddOnRepacked(Soneta.Business.RowDelegate<WebConFilesModule.SubcategoryRow> value)
      {
        OnRepacked += value;
      }
      #endregion Events
    }
    #endregion SubcategorySchema
  }
  #endregion WebConFilesModule
}
