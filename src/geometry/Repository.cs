/*
 * Holds static data for a single source repository and builds its EC instance lazily from the
 * civil schema on first access. The sync id is generated once, in the static constructor, and Name
 * and ModelName take effect only when set before EcInstance or EcClass is first read.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Utils;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace geometry
{
  public struct Repository
  {
    const string field = "SourceRepository";
    static string model_name_;
    static string name_;
    static IECInstance instance_;
    static IECClass eclass_;
    static string id_;


    static private void createInstance()
    {
      if(instance_ == null || eclass_ == null)
      {
        // If the schema cannot be found both fields stay null, so the next property access tries
        // again.
        IECSchema sc = Sessions.Schemas.Civil();
        if(sc != null)
        {
          eclass_ = sc[field];
          instance_ = eclass_.CreateInstance();
          instance_.InstanceId = id_;
          instance_["SyncId"].StringValue = id_;
          // Without a name a generated one is used; without a model name, Default.
          instance_["Name"].StringValue = (name_ == null) ? Module1.createName("Repository") : name_;
          instance_["ModelName"].StringValue = (model_name_ == null) ? "Default" : model_name_;
        }
      }
    }


    static public string Name
    {
      set { name_ = value; }
      get { return name_; }
    }


    static public string ModelName
    {
      set { model_name_ = value; }
      get { return model_name_; }
    }


    static public string SyncId
    {
      get { return id_; }
    }


    static public IECInstance EcInstance
    {
      get
      {
        if(instance_ == null)
          createInstance();
        return instance_;
      }
    }


    static public IECClass EcClass
    {
      get
      {
        if(eclass_ == null)
          createInstance();
        return eclass_;
      }
    }


    static Repository()
    {
      model_name_ = null;
      name_ = null;
      instance_ = null;
      eclass_ = null;
      IdValue idv = new IdValue();
      idv.createNewId();
      id_ = idv.Value;
    }
  }
}
