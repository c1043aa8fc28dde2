/*
 * Declares Initialize, adding a Node under a parent key, and removing a node by key with a bool
 * result.
 */
namespace MelveLor.PDB.Access.Systems
{
  internal interface IDataConnectNode
  {
    void Initialize();

    Node AddNode(string viewNodeParentkey);

    bool RemoveNode(string viewNodeKey);
  }
}
