/*
 * Links EC instances by relationship: Buddy bundles an id, class and instance, and GeometryAlgo
 * finds the relationship class from a source class to a target class and creates a relationship
 * instance between two buddies. When no target is given, the repository instance serves as target.
 * CreateInstances packs an item's instance and its relationship into the list returned by exports.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;


public sealed class Buddy
{
  private string id_;
  private IECClass cls_;
  private IECInstance instance_;

  public Buddy(string id, IECClass cls, IECInstance inst)
  {
    id_ = id;
    cls_ = cls;
    instance_ = inst;
  }

  public string Id
  {
    set { id_ = value; }
    get { return id_; }
  }

  public IECClass Class
  {
    set { cls_ = value; }
    get { return cls_; }
  }

  public IECInstance Instance
  {
    set { instance_ = value; }
    get { return instance_; }
  }
}


namespace geometry
{
  sealed class GeometryAlgo
  {
    /// <summary>
    /// Searches relationships whose source is source and whose target contains target.
    /// </summary>
    public static IECRelationshipClass GetECRelClass(IECClass target, IECClass source, IECSchema schema)
    {
      if(target != null && source != null)
      {
        // Only relationships with source as their source end are searched, and the first whose
        // target end holds target wins, so schema order decides when several match.
        IECRelationshipClass[] classes = schema.GetRelationshipClasses(source, RelationshipEndpoint.Source, null, null);
        for(int k = 0; k < classes.Length; ++k)
        {
          IECRelationshipClass c = classes[k];
          if(c.Target.ContainsClass(target))
            return c;
        }
      }
      return null;
    }


    static public IECRelationshipInstance AddECRelationInstance(string src_id, IECClass src_cls, IECInstance src_inst, IECSchema schema)
    {
      return AddECRelationInstance(new Buddy(src_id, src_cls, src_inst), schema);
    }


    static public IECRelationshipInstance AddECRelationInstance(Buddy src, IECSchema schema)
    {
      if(src == null)
        return null;
      // The target defaults to the repository, whose instance is created on first use.
      return AddECRelationInstance(src, new Buddy(Repository.SyncId, Repository.EcClass, Repository.EcInstance), schema);
    }


    static public IECRelationshipInstance AddECRelationInstance(Buddy src, Buddy trg, IECSchema schema)
    {
      if(src != null && trg != null)
      {
        IECRelationshipClass cls = GetECRelClass(trg.Class, src.Class, schema);
        // No matching relationship class means no relationship; this returns null without logging.
        if(cls == null)
          return null;

        try
        {
          IECRelationshipInstance inst = cls.CreateInstance() as IECRelationshipInstance;
          // Ids are joined with a dash, so source A and target B give A-B.
          inst.InstanceId = src.Id + "-" + trg.Id;
          inst.Source = src.Instance;
          inst.Target = trg.Instance;
          return inst;
        }
        catch(Exception e)
        {
          icm.Log.Error(string.Format("An error is occurred as running AddECRelationInstance function! [{0}]", e.ToString()));
        }
      }
      return null;
    }


    /// <summary>
    /// Nulls are added as given, so the list always has two entries.
    /// </summary>
    static public List<IECInstance> CreateInstances(IECInstance inst1, IECInstance inst2)
    {
      List<IECInstance> ret = new List<IECInstance>();
      ret.Add(inst1);
      ret.Add(inst2);
      return ret;
    }
  }
}
