using UnityEngine;
using TellaDor;

// T = type (tm asset, event, segment...),
// U = unique ID (for tm asset it's instanceID for the rest item index atm
interface ITrainingManagerEditorItemsManager<T,U>
{
    /// <summary>
    /// Init binds the manager to an exercise template; call it before any other member.
    /// </summary>
    void Init(ExerciseTemplate et);
    void SetItem(T item);
    /// <summary>
    /// Returns the ID under which the item was stored, whether it was added or modified.
    /// </summary>
    U AddOrModify(T item);
    T GetItem(U id);
    void DeleteItem(U id);
    /// <summary>
    /// Returns an int result rather than a bool.
    /// </summary>
    int Validate();
    bool Unique(string name);
}
