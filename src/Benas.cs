public class Benas : Meska {}
