namespace UnityEngine { class Placeholder {} }
