namespace MoviesCollection2.Properties {
    
    // The loader threads and the window both save the settings: one save at a time, so that they
    // don't write the settings file together. Mono writes a value that still stands at its default
    // as an empty one, so each value is set before it is saved.
    internal sealed partial class Settings {
        
        public override void Save() {
            lock (this) {
                foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                    this[property.Name] = this[property.Name];
                }
                base.Save();
            }
        }
    }
}
