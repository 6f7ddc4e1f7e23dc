/*
 * Holds one relation's name, sync id, source and target as plain strings; the constructor sets
 * only the sync id, and the other three stay null until their setters run.
 */
namespace relation
{
    public sealed class Item
    {
        private string name_;
        
        private string sync_id_;
        private string source_;
        private string target_;

        
        public Item(string sync) { this.sync_id_ = sync; }
        
        public string Name { get { return this.name_; } set { this.name_ = value; } }
        public string SyncId { get { return this.sync_id_; } set { this.sync_id_ = value; } }
        public string Source { get { return this.source_; } set { this.source_ = value; } }
        public string Target { get { return this.target_; } set { this.target_ = value; } }
    }
}
