using System;

[Serializable]
public class Definition {
}

[Serializable]
public class SubDefinition {
}

[Serializable]
public class ItemDefinition : Definition {
}

[Serializable]
public class DebugProfileDefinition : Definition {
}

/// <summary>
/// No badge type is named yet.
/// </summary>
public enum BadgeType {
}
