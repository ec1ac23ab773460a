// Namespaces that files import with `using` but that hold none of the types they use.
namespace AccountData { }
namespace Bridafen { }
namespace GearMng { }
namespace Message { }
namespace Packet { }
namespace Protocol { }
namespace PublicEnum { }
namespace Str_Play_Data { }
namespace TABLE_ANCIENT { }
namespace msg_base { }
namespace msg_structure { }
namespace msg_ventures { }
namespace rest_pwork { }
