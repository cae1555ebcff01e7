ID	power	weight1	weight2
1	2	1	
2	5	1	
3	10	1	
