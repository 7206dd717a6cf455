public delegate IJsonWrapper WrapperFactory ();
